using UnityEngine;
using UnityEngine.UI;

public class LoadPolaroid : MonoBehaviour
{
    Image image;
    // Start is called before the first frame update
    void Start()
    {
        image = GetComponent<Image>();
        // The Image keeps its own sprite unless a polaroid was saved.
        if(PersistentInfo.polaroidImage)
        {
            image.sprite = PersistentInfo.polaroidImage;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}

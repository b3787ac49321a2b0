/*
 * Menu base that shows or hides its GameObject; subclasses may override either.
 */
using UnityEngine;


public class MenuControl : MonoBehaviour
{
    public virtual void Open()
    {
        gameObject.SetActive(true);
    }

    public virtual void Close()
    {
        gameObject.SetActive(false);
    }
}

/*
 * Runs the buddy picking flow. Clicking one of the listed buddies points the follow camera at it
 * and opens the confirmation panel. Confirming hides the selection room and leads the player
 * through the name, colour and end panels in that order. Every panel opens after CloseAll, so only
 * one shows at a time, and SelectBuddy does nothing while any panel is active. The chosen buddy is
 * kept in selectedBuddy between calls, and ConfirmBuddy copies its food, activity and temperament
 * into PersistentInfo for later scenes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VikingCrew.Tools.UI;
using UnityEngine.UI;

public class BuddySelectorController : MonoBehaviour
{

    public List<Buddy> selectableBuddies;
    public Transform selectedBuddyWayPoint;
    public InitialConfirmationMenu ConfirmationPanel;
    public NamePickerMenu NamePanel;
    public ColorPickerMenu ColorPanel;
    public EndMenu EndPanel;
    public GameObject BuddySelectionRoom;
    public ConfettiControl BuddyNamingRoom;
    public Button defaultButton;
    public GameObject buddyCamera;
    public float buddyApproachSpeed = 5f;
    [SerializeField]
    private GameObject heart;
    [SerializeField]
    private AudioClip declineSound;
    [SerializeField]
    private AudioClip confirmSound;

    // Private variables
    private Buddy selectedBuddy;
    private AudioSource audio;

    /// <summary>
    /// Caches the AudioSource on this object, which plays every confirm and decline sound, and
    /// gives the default button first focus for controller navigation.
    /// </summary>
    public void Start() {
        audio = GetComponent<AudioSource>();
        defaultButton.Select();
    }

    public void SelectBuddy(Buddy chosenBuddy)
    {
        // Blocks a new choice while any panel is showing, so a click behind an open menu does not
        // retarget the camera.
        if ( !MenuOpen() )
        {
            // Stops any running iMove, so a buddy still walking cannot open its menu after a newer
            // choice.
            StopAllCoroutines();

            foreach (Buddy buddy in selectableBuddies)
            {
                if (buddy.Equals(chosenBuddy))
                {
                    buddyCamera.SetActive(true);
                    buddyCamera.GetComponent<FollowCamera>().target = buddy.transform;
                    selectedBuddy = buddy;
                    OpenConfirmationMenu(buddy);
                }
            }
        }
    }

    public void DeselectBuddy()
    {
        audio.PlayOneShot(declineSound);

        StopAllCoroutines();
        // selectedBuddy must still be set when this is called, because its Button gets focus back
        // before the field is cleared below.
        selectedBuddy.GetComponent<Button>().Select();
        foreach (Buddy buddy in selectableBuddies)
        {
            buddyCamera.SetActive(false);
            selectedBuddy = null;
        }
        CloseAll();
    }

    public void Move(Buddy buddy, Vector3 pos) {
        StartCoroutine(iMove(buddy, pos));
    }

    private IEnumerator iMove(Buddy buddy, Vector3 pos) {
        float delta = 0.1f;
        Transform trans = buddy.gameObject.transform;
        while (Vector3.Distance(trans.position, pos) >= delta)
        {
            trans.position = Vector3.MoveTowards(trans.position, pos, buddyApproachSpeed * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }
        // Only the buddy that is still selected when it arrives opens the confirmation menu. The
        // loop stops within 0.1 units of pos, moving at most buddyApproachSpeed * deltaTime per
        // frame, for example 5 × 0.02 = 0.1 units.
        if (buddy == selectedBuddy)
        {
            OpenConfirmationMenu(buddy);
        }
    }

    private void CloseAll() {
        ConfirmationPanel.Close();
        NamePanel.Close();
        ColorPanel.Close();
        EndPanel.Close();
    }

    /// <summary>
    /// Uses activeInHierarchy, so a panel counts as open only when it and all of its parents are
    /// active.
    /// </summary>
    private bool MenuOpen() {
        return ConfirmationPanel.gameObject.activeInHierarchy ||
               NamePanel.gameObject.activeInHierarchy ||
               ColorPanel.gameObject.activeInHierarchy ||
               EndPanel.gameObject.activeInHierarchy;
    }

    private void OpenConfirmationMenu(Buddy buddy) {
        // Purge all extraneous speechbubbles
        if (FindObjectOfType<SpeechBubbleManager>())
        {
            // Turns off the whole speech bubble manager object, so bubbles from the selection room
            // no longer show over the menu.
            FindObjectOfType<SpeechBubbleManager>().gameObject.SetActive(false);
        }

        CloseAll();

        ConfirmationPanel.Open();
        ConfirmationPanel.Fill(buddy);
    }

    public void ConfirmBuddy () {
        audio.PlayOneShot(confirmSound);

        CloseAll();
        buddyCamera.SetActive(false);
        BuddySelectionRoom.SetActive(false);
        // Expects a Terrain in the scene; it is hidden along with the room so that only the naming
        // room shows.
        FindObjectOfType<Terrain>().gameObject.SetActive(false);
        foreach(Buddy b in selectableBuddies)
        {
            b.wanderMode = false;
            b.gameObject.SetActive(false);
        }
        BuddyNamingRoom.gameObject.SetActive(true);
        ColorPanel.SetBodyColor(selectedBuddy);
        heart.SetActive(true);

        // These values are written to the static PersistentInfo so they outlast this scene.
        PersistentInfo.favoriteFood = selectedBuddy.food;
        PersistentInfo.favoriteActivity = selectedBuddy.activity;
        PersistentInfo.temperament = selectedBuddy.temperment;
        
        NamePanel.Open();
    }

    public void ConfirmBuddyName() {
        // An empty name plays the decline sound and leaves the name panel open.
        if(NamePanel.BuddyName().Length > 0)
        {
            audio.PlayOneShot(confirmSound);
            NamePanel.ConfirmName();
            CloseAll();
            ColorPanel.Open();
        } else
        {
            audio.PlayOneShot(declineSound);
        }
        
    }

    public void ConfirmBuddyColor() {
        audio.PlayOneShot(confirmSound);
        CloseAll();
        EndPanel.Open();
        EndPanel.DisplayBuddyName(NamePanel.buddyName);
    }
}

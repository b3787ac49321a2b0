/*
 * Drives an on-screen checklist of toggles whose labels can include the buddy's name. Tasks are
 * checked by index or by case-insensitive GameObject name, and each check re-tests whether every
 * toggle is on. When they all are, the final task appears, every script on the final object is
 * enabled and the sun may rotate once. The secondary final task is turned on separately, and tasks
 * are hidden or shown through their toggle's parent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using VikingCrew.Tools.UI;

public class TaskList : MenuControl {
    /// <summary>
    /// Each entry needs a Toggle component and a second child (index 1) with a Text label.
    /// </summary>
    public GameObject[] taskToggles;
    public GameObject finalTask;
    public GameObject finalObject;
    public GameObject secondaryFinalTask;
    public GameObject secondaryFinalObject;
    public bool passTime;
    public GameObject sun;

    [TextArea]
    public string buddyReplacementPattern = "<NAME>"; // Phrase used in any checklist toggle text to denote buddy's name

    public void Start()
    {
        // If buddy name isn't set yet, give default name
        if (PersistentInfo.buddyName == null)
        {
            PersistentInfo.buddyName = "Buddy";
        }

        // substitute buddyname into any dialogue
        // Runs once at Start, so a name set later does not reach labels that were already
        // substituted.
        for(int i = 0; i < taskToggles.Length;i++)
        {
            Transform child = taskToggles[i].transform.GetChild(1);
            child.GetComponent<Text>().text = child.GetComponent<Text>().text.Replace(buddyReplacementPattern, PersistentInfo.buddyName);
        }
    }

    public void SetTask(int taskIndex, string taskText)
    {
        // The name is substituted when the task is set, so the new text gets the current name.
        taskToggles[taskIndex].transform.GetChild(1).GetComponent<Text>().text = taskText.Replace(buddyReplacementPattern, PersistentInfo.buddyName);
    }

    public void ClearTask(int taskIndex)
    {
        // This does not re-run finalTaskTest, so an unlock already granted stays in place.
        taskToggles[taskIndex].transform.GetChild(1).GetComponent<Text>().text = "";
        taskToggles[taskIndex].GetComponent<Toggle>().isOn = false;
    }

    private void finalTaskTest()
    {
        // With an empty taskToggles array this stays true, so the first check unlocks the final
        // task.
        bool isFinalUnlocked = true;
        for (int i= 0; i < taskToggles.Length; i++)
        {
            if (!taskToggles[i].GetComponent<Toggle>().isOn)
            {
                isFinalUnlocked = false;
            }
        }
        if (isFinalUnlocked)
        {
            finalTask.SetActive(true);
            // Runs on every check while all toggles are on, so these scripts are enabled again
            // each time.
            foreach (MonoBehaviour script in finalObject.GetComponents<MonoBehaviour>())
            { 
                script.enabled = true;
            }
            // Rotates the sun to an X angle of 0 over 10 seconds, keeping its Y and Z, once.
            if (passTime) {
                // Cleared before the coroutine starts, so later checks cannot start a second
                // rotation.
                passTime = false;
                StartCoroutine(moveSun(0f, 10f));
            }
        }
    }

    public bool GetTaskStatus(string taskName)
    {
        foreach (GameObject toggleObject in taskToggles)
        {
            // The first case-insensitive name match wins, and an unknown name returns false.
            if (toggleObject.name.Equals(taskName, System.StringComparison.OrdinalIgnoreCase))
            {
                return toggleObject.GetComponent<Toggle>().isOn;
            }
        }
        return false;
    }

    public void CheckTask(int taskIndex, bool isChecked)
    {
        taskToggles[taskIndex].GetComponent<Toggle>().isOn = isChecked;
        finalTaskTest();
    }

    public void CheckTask(string taskName,bool isChecked)
    {
        foreach (GameObject toggleObject in taskToggles)
        {
            if (toggleObject.name.Equals(taskName, System.StringComparison.OrdinalIgnoreCase))
            {
                // Stops at the first match. An unknown name changes no toggle but still runs the
                // final test.
                toggleObject.GetComponent<Toggle>().isOn = isChecked;
                break;
            }
        }
        finalTaskTest();
    }

    public void EnableSecondary()
    {
        // Does not depend on the state of the regular tasks.
        secondaryFinalTask.GetComponent<Toggle>().isOn = true;
        foreach (MonoBehaviour script in secondaryFinalObject.GetComponents<MonoBehaviour>())
        {
            script.enabled = true;
        }
    }

    public void hideTask(int taskIndex)
    {
        // Hides the parent, so the toggle disappears together with its siblings.
        taskToggles[taskIndex].transform.parent.gameObject.SetActive(false);
    }

    public void showTask(int taskIndex)
    {
        taskToggles[taskIndex].transform.parent.gameObject.SetActive(true);
    }

    public IEnumerator moveSun(float angle,float time)
    {
        float elapsedTime = 0;
        Quaternion startingRotation = sun.transform.localRotation;
        Vector3 e = sun.transform.rotation.eulerAngles;
        // The target keeps the Y and Z of the sun's current world rotation.
        Quaternion targetRotation = Quaternion.Euler(new Vector3(angle, e.y, e.z));
        while (elapsedTime < time) {
            elapsedTime += Time.deltaTime;
            // The blend is elapsed/time: with time 10, after 2.5 s it is 0.25. Slerp clamps the
            // overshoot on the last frame to 1, and a time of 0 skips the loop.
            sun.transform.localRotation = Quaternion.Slerp(startingRotation, targetRotation, (elapsedTime / time));
            // Refreshes the ambient lighting each frame as the sun moves.
            DynamicGI.UpdateEnvironment();
            yield return new WaitForEndOfFrame();
        }
        yield return 0;
    }
}

// Stand-in for the Unity engine (UnityEngine.EventSystems), not the engine: no input module; the event system tracks the selected object and sends select and deselect.
using UnityEngine;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Base of the UI components.
    /// </summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
    }

    /// <summary>
    /// The data passed with a UI event.
    /// </summary>
    public class BaseEventData
    {
    }

    /// <summary>
    /// Told when its object becomes the selected one.
    /// </summary>
    public interface ISelectHandler
    {
        void OnSelect(BaseEventData eventData);
    }

    /// <summary>
    /// Told when its object stops being the selected one.
    /// </summary>
    public interface IDeselectHandler
    {
        void OnDeselect(BaseEventData eventData);
    }

    /// <summary>
    /// Keeps the selected object and sends OnDeselect and OnSelect when it changes. The last one
    /// enabled is current until it is disabled.
    /// </summary>
    public class EventSystem : UIBehaviour
    {
        private GameObject selected;
        private bool selecting;

        /// <summary>Stand-in hook: what IsPointerOverGameObject answers; the host sets it.</summary>
        public bool pointerOverGameObject;

        public static EventSystem current { get; set; }

        public GameObject currentSelectedGameObject
        {
            get { return selected; }
        }

        /// <summary>True while a selection change is being sent.</summary>
        public bool alreadySelecting
        {
            get { return selecting; }
        }

        protected void OnEnable()
        {
            current = this;
        }

        protected void OnDisable()
        {
            if (ReferenceEquals(current, this))
            {
                current = null;
            }
        }

        public bool IsPointerOverGameObject()
        {
            return pointerOverGameObject;
        }

        /// <summary>
        /// As Unity: nothing if go is already selected; else the old object's deselect handlers,
        /// then the new one's select handlers, each only on an active object and enabled behaviours.
        /// </summary>
        public void SetSelectedGameObject(GameObject go)
        {
            if (selecting)
            {
                Debug.LogError("Attempting to select " + go + " while already selecting an object.");
                return;
            }
            selecting = true;
            try
            {
                if (go == selected)
                {
                    return;
                }
                BaseEventData eventData = new BaseEventData();
                if (Reachable(selected))
                {
                    foreach (IDeselectHandler handler in selected.GetComponents<IDeselectHandler>())
                    {
                        if (Enabled(handler))
                        {
                            handler.OnDeselect(eventData);
                        }
                    }
                }
                selected = go;
                if (Reachable(selected))
                {
                    foreach (ISelectHandler handler in selected.GetComponents<ISelectHandler>())
                    {
                        if (Enabled(handler))
                        {
                            handler.OnSelect(eventData);
                        }
                    }
                }
            }
            finally
            {
                selecting = false;
            }
        }

        private static bool Reachable(GameObject go)
        {
            return go != null && go.activeInHierarchy;
        }

        private static bool Enabled(object handler)
        {
            return !(handler is Behaviour behaviour) || behaviour.isActiveAndEnabled;
        }
    }
}

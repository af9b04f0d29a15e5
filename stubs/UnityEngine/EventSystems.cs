// Stand-in for Unity's EventSystem (UnityEngine.EventSystems): the selected object, the current
// input module's Process each frame, and ExecuteEvents calling the handler interfaces.
using System;
using System.Linq;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }

    public enum MoveDirection { Left, Up, Right, Down, None }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
        public bool used { get; private set; }
    }

    public class AxisEventData : BaseEventData
    {
        public AxisEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 moveVector;
        public MoveDirection moveDir;
    }

    public interface IEventSystemHandler { }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }
    public interface ICancelHandler : IEventSystemHandler { void OnCancel(BaseEventData eventData); }
    public interface IMoveHandler : IEventSystemHandler { void OnMove(AxisEventData eventData); }
    public interface IUpdateSelectedHandler : IEventSystemHandler { void OnUpdateSelected(BaseEventData eventData); }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static EventFunction<ISelectHandler> selectHandler { get { return (h, d) => h.OnSelect(d); } }
        public static EventFunction<IDeselectHandler> deselectHandler { get { return (h, d) => h.OnDeselect(d); } }
        public static EventFunction<ISubmitHandler> submitHandler { get { return (h, d) => h.OnSubmit(d); } }
        public static EventFunction<ICancelHandler> cancelHandler { get { return (h, d) => h.OnCancel(d); } }
        public static EventFunction<IMoveHandler> moveHandler { get { return (h, d) => h.OnMove((AxisEventData)d); } }
        public static EventFunction<IUpdateSelectedHandler> updateSelectedHandler { get { return (h, d) => h.OnUpdateSelected(d); } }

        /// <summary>Calls the function on every enabled component of the object that handles T.</summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            if (target == null || !target.activeInHierarchy) return false;
            T[] handlers = target.GetComponents<T>().Where(h => !(h is Behaviour b) || b.isActiveAndEnabled).ToArray();
            // A handler that throws stops the loop and the exception reaches the caller; Unity's
            // ExecuteEvents catches and logs each handler's exception and goes on to the next.
            foreach (T h in handlers) functor(h, eventData);
            return handlers.Length > 0;
        }
    }

    public class EventSystem : UIBehaviour
    {
        public GameObject firstSelectedGameObject;
        public bool sendNavigationEvents = true;
        GameObject selected;
        BaseInputModule module;

        /// <summary>The enabled EventSystem of the scene.</summary>
        public static EventSystem current { get { return FindObjectsOfType<EventSystem>().FirstOrDefault(e => e.enabled); } }
        public GameObject currentSelectedGameObject { get { return selected; } }

        public void SetSelectedGameObject(GameObject go) { SetSelectedGameObject(go, new BaseEventData(this)); }
        public void SetSelectedGameObject(GameObject go, BaseEventData data)
        {
            // There is no guard against reentry: a select or deselect handler that calls
            // SetSelectedGameObject again runs the nested change at once, whereas Unity's
            // EventSystem logs an error and ignores it.
            if (go == selected) return;
            GameObject old = selected;
            selected = go;
            ExecuteEvents.Execute(old, data, ExecuteEvents.deselectHandler);
            ExecuteEvents.Execute(go, data, ExecuteEvents.selectHandler);
        }

        void Start()
        {
            if (selected == null && firstSelectedGameObject != null) SetSelectedGameObject(firstSelectedGameObject);
        }

        void Update()
        {
            if (selected == null && (object)selected != null) selected = null;
            BaseInputModule next = GetComponents<BaseInputModule>().FirstOrDefault(m => m.isActiveAndEnabled && m.IsModuleSupported());
            if (next != module)
            {
                if (module != null) module.DeactivateModule();
                module = next;
                if (module != null) module.ActivateModule();
            }
            if (module != null) module.Process();
        }
    }

    public abstract class BaseInputModule : UIBehaviour
    {
        public EventSystem eventSystem { get { return GetComponent<EventSystem>(); } }
        public abstract void Process();
        public virtual bool IsModuleSupported() { return true; }
        public virtual void ActivateModule() { }
        public virtual void DeactivateModule() { }
        protected BaseEventData GetBaseEventData() { return new BaseEventData(eventSystem); }
        protected AxisEventData GetAxisEventData(float x, float y, float moveDeadZone)
        {
            AxisEventData data = new AxisEventData(eventSystem) { moveVector = new Vector2(x, y) };
            if (Mathf.Abs(x) < moveDeadZone && Mathf.Abs(y) < moveDeadZone) data.moveDir = MoveDirection.None;
            else if (Mathf.Abs(x) > Mathf.Abs(y)) data.moveDir = x > 0 ? MoveDirection.Right : MoveDirection.Left;
            else data.moveDir = y > 0 ? MoveDirection.Up : MoveDirection.Down;
            return data;
        }
    }
}

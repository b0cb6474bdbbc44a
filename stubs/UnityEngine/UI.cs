// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.Events) and scene
// management (UnityEngine.SceneManagement). Text builds 6 vertices a character when it changes and
// runs the mesh effects on its object over them; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class Canvas : Behaviour { }

    public class AsyncOperation : YieldInstruction { }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
        public bool interactable = true;
    }

    public class CanvasRenderer : Component
    {
        [SerializeField] float m_Alpha = 1f;

        public void SetAlpha(float alpha) { m_Alpha = alpha; }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string method;
        public string argument;
    }

    [Serializable]
    public class UnityEvent
    {
        public List<PersistentCall> calls = new List<PersistentCall>();
        [NonSerialized] readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }

        // Stand-in only: a call wired as the editor wires it (it survives Instantiate).
        public void AddPersistentListener(Object target, string method, object argument = null)
        {
            calls.Add(new PersistentCall { target = target, method = method, argument = argument == null ? null : argument.ToString() });
        }

        public void Invoke()
        {
            foreach (PersistentCall call in calls.ToList())
            {
                if (call.target != null)
                {
                    Host.Call(call.target, call.method, call.argument);
                }
            }
            listeners.ToList().ForEach(l => l());
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current;
    }

    // Unity's event trigger, as the scene wires it: each entry calls its target's method (pointer enter, exit, ...).
    public class EventTrigger : MonoBehaviour
    {
        public List<Events.UnityEvent> triggers = new List<Events.UnityEvent>();
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }
}

namespace UnityEngine.UI
{
    public class VertexHelper
    {
        readonly List<UIVertex> stream = new List<UIVertex>();

        public void GetUIVertexStream(List<UIVertex> output) { output.Clear(); output.AddRange(stream); }
        public void Clear() { stream.Clear(); }
        public void AddUIVertexTriangleStream(List<UIVertex> verts) { stream.AddRange(verts); }
    }

    [RequireComponent(typeof(CanvasRenderer))]
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        // Stand-in only: the mesh last built for this graphic, after its mesh effects.
        [NonSerialized] public List<UIVertex> vertices = new List<UIVertex>();

        public RectTransform rectTransform { get { return (RectTransform)transform; } }

        public virtual void SetVerticesDirty()
        {
            // Rebuilds the mesh at once; Unity only marks it dirty and rebuilds later in the
            // canvas update.
            VertexHelper vh = new VertexHelper();
            vh.AddUIVertexTriangleStream(BuildVertices());
            foreach (BaseMeshEffect effect in GetComponents<BaseMeshEffect>())
            {
                effect.ModifyMesh(vh);
            }
            vh.GetUIVertexStream(vertices);
        }

        protected virtual List<UIVertex> BuildVertices() { return new List<UIVertex>(); }
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = string.Empty;
        public int fontSize = 14;
        public TextAnchor alignment = TextAnchor.UpperLeft;

        public virtual string text
        {
            get { return m_Text; }
            set
            {
                if (m_Text != (value ?? string.Empty))
                {
                    m_Text = value ?? string.Empty;
                    SetVerticesDirty();
                }
            }
        }

        protected override List<UIVertex> BuildVertices()
        {
            List<UIVertex> verts = new List<UIVertex>();
            // Each character, newline included, gets a fixed quad fontSize/2 wide, and alignment
            // is ignored; Unity uses the font's glyph metrics.
            float advance = fontSize * 0.5f;
            int column = 0, line = 0;
            foreach (char c in m_Text)
            {
                float x = column * advance, y = -line * fontSize;
                float[,] corners = { { 0, 0 }, { advance, 0 }, { advance, -fontSize }, { advance, -fontSize }, { 0, -fontSize }, { 0, 0 } };
                for (int k = 0; k < 6; k++)
                {
                    verts.Add(new UIVertex { position = new Vector3(x + corners[k, 0], y + corners[k, 1], 0f), color = color });
                }
                if (c == '\n')
                {
                    column = 0;
                    line++;
                }
                else
                {
                    column++;
                }
            }
            return verts;
        }
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : Events.UnityEvent { }

        /// <summary>
        /// Nothing here invokes onClick on a click; Unity's Button does on pointer click.
        /// </summary>
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class GraphicRaycaster : UIBehaviour { }

    public class GridLayoutGroup : UIBehaviour
    {
        public Vector2 cellSize = new Vector2(100f, 100f);
        public Vector2 spacing;
        public RectOffset padding = new RectOffset();
    }

    public abstract class BaseMeshEffect : UIBehaviour
    {
        public Graphic graphic { get { return GetComponent<Graphic>(); } }

        public abstract void ModifyMesh(VertexHelper vh);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        public string name;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene { buildIndex = Host.activeScene, name = Host.SceneName(Host.activeScene) }; }
        /// <summary>
        /// Returns a bare AsyncOperation with no progress or isDone, unlike Unity's.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName) { Host.RequestScene(sceneName); return new AsyncOperation(); }
        public static void LoadScene(int sceneBuildIndex) { Host.RequestScene(sceneBuildIndex); }
    }
}

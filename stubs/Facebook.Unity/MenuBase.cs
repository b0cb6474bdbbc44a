// Stand-in for the Facebook SDK example menu base (Facebook.Unity.Example.MenuBase) that Pay extends. With no IMGUI
// here, its label-and-text-field and button are plain UI children named from their labels ("Product", "CallPay").
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Facebook.Unity.Example;

public abstract class MenuBase : MonoBehaviour
{
    readonly Dictionary<string, Text> fields = new Dictionary<string, Text>();
    readonly Dictionary<string, bool> clicked = new Dictionary<string, bool>();

    protected abstract void GetGui();

    protected void OnGUI()
    {
        GetGui();
    }

    GameObject Child(string label)
    {
        var go = new GameObject(label.Replace(" ", "").Replace(":", ""));
        go.transform.SetParent(transform, false);
        return go;
    }

    protected void LabelAndTextField(string label, ref string text)
    {
        if (!fields.TryGetValue(label, out Text field))
        {
            field = fields[label] = Child(label).AddComponent<Text>();
            field.text = text;
        }
        text = field.text;
    }

    protected bool Button(string label)
    {
        if (!clicked.TryGetValue(label, out bool wasClicked))
        {
            Child(label).AddComponent<Button>().onClick.AddListener(() => clicked[label] = true);
        }
        clicked[label] = false;
        return wasClicked;
    }

    protected void HandleResult(IResult result)
    {
        Debug.Log(GetType().Name + ": " + (result.Error ?? result.RawResult));
    }
}

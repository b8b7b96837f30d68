// Stand-in for the EZGUI plug-in: texts, buttons, toggle and change-panel buttons, the panel
// manager. Nothing is drawn; each control keeps its text, size and hidden state, and the host hands
// in the touches.
using System.Collections.Generic;
using UnityEngine;

public struct POINTER_INFO
{
    public enum INPUT_EVENT { NO_CHANGE, PRESS, RELEASE, TAP, MOVE, MOVE_OFF, RELEASE_OFF, DRAG }
    public INPUT_EVENT evt;
}

public delegate void EZInputDelegate(ref POINTER_INFO ptr);

public class SpriteText : MonoBehaviour
{
    public string text = string.Empty;
    public float characterSize;
    public bool hidden;

    public string Text { get => text; set => text = value; }
    public void SetFont(TextAsset newFont, Material fontMaterial) { }
    public void SetCharacterSize(float size) => characterSize = size;
    public void Hide(bool hide) => hidden = hide;
}

public class UIButton : MonoBehaviour
{
    public SpriteText spriteText;
    public MonoBehaviour scriptWithMethodToInvoke;
    public string methodToInvoke = string.Empty;
    public bool hidden;
    EZInputDelegate inputDelegate;

    void Awake() => Label();

    /// <summary>The label, made if the scene gives none.</summary>
    SpriteText Label()
    {
        if (spriteText != null) return spriteText;
        var label = new GameObject(name + "Text");
        label.transform.parent = transform;
        return spriteText = label.AddComponent<SpriteText>();
    }

    public string Text { get => Label().Text; set => Label().Text = value; }

    public void Hide(bool hide)
    {
        hidden = hide;
        Label().Hide(hide);
    }

    public void AddInputDelegate(EZInputDelegate del) => inputDelegate += del;

    /// <summary>A finger's event on this control, from the host: the input delegates first, then on
    /// TAP the method the scene names.</summary>
    public virtual void OnInput(POINTER_INFO.INPUT_EVENT evt)
    {
        var ptr = new POINTER_INFO { evt = evt };
        inputDelegate?.Invoke(ref ptr);
        if (evt != POINTER_INFO.INPUT_EVENT.TAP) return;
        Tapped();
        if (scriptWithMethodToInvoke != null && methodToInvoke != string.Empty)
            Engine.Call(scriptWithMethodToInvoke, methodToInvoke);
    }

    protected virtual void Tapped() { }
}

public class UIStateToggleBtn : UIButton
{
    public string[] states = { "On", "Off" };
    public int state;

    public string StateName => states[state];

    public void SetToggleState(string stateName) => state = System.Array.IndexOf(states, stateName);

    protected override void Tapped() => state = (state + 1) % states.Length;
}

/// <summary>A button that, after the method the scene names, brings in the panel the scene gives it.</summary>
public class UIBtnChangePanel : UIButton
{
    public UIPanelManager panelManager;
    public string panel;

    public override void OnInput(POINTER_INFO.INPUT_EVENT evt)
    {
        base.OnInput(evt);
        if (evt == POINTER_INFO.INPUT_EVENT.TAP) panelManager.BringIn(panel);
    }
}

public class UIPanelManager : MonoBehaviour
{
    public List<string> panels = new List<string>();
    public string currentPanel;

    public void BringIn(string panelName) => currentPanel = panelName;
    public void BringIn(int index) => currentPanel = panels[index];
}

using UnityEngine;

public class UIDropdownElement : MonoBehaviour
{
    public delegate void DropdownEvent(UIDropdownElement sender);
    public event DropdownEvent StateChanged;
    public enum States { Folded, Unfolded };

    private UIElement[] childs;

    public States State { get; private set; }
    public float ChildrensHeight { get; private set; }

    private void Start()
    {
        // Children are gathered once here, and both calls below depend on this array, so children
        // added later are never shown, hidden or counted.
        childs = Utility.GetComponentsInChildrenOnly<UIElement>(this.gameObject);
        CalculateChildrensHeight();
        Init();
    }
    private void Init()
    {
        // State keeps its default, Folded, so the hidden children match it.
        ChangeGameObjectState(false);
    }
    /// <summary>
    /// Folds if unfolded, and vice versa.
    /// </summary>
    public void FoldUnfold()
    {
        if (this.State == States.Unfolded)
            Fold();
        else
            Unfold();
    }
    /// <summary>
    /// Folds the dropdown element.
    /// </summary>
    public void Fold()
    {
        this.State = States.Folded;
        ChangeGameObjectState(false);
        // Raised even when the element was already folded, and likewise in Unfold.
        InvokeDropdownEvent(StateChanged);
    }
    /// <summary>
    /// Unfolds the dropdown element.
    /// </summary>
    public void Unfold()
    {
        this.State = States.Unfolded;
        ChangeGameObjectState(true);
        InvokeDropdownEvent(StateChanged);
    }
    /// <summary>
    /// Calculates the childrens height.
    /// </summary>
    private void CalculateChildrensHeight()
    {
        // Adds onto the current value, so a second call would count every child twice.
        foreach (UIElement child in childs)
            ChildrensHeight += child.Height;
    }
    /// <summary>
    /// Changes the state of childrens game object.
    /// </summary>
    /// <param name="state">If set to <c>true</c> setting to active.</param>
    private void ChangeGameObjectState(bool state)
    {
        foreach (UIElement child in childs)
            child.gameObject.SetActive(state);
    }
    /// <summary>
    /// Invokes the dropdown event.
    /// </summary>
    /// <param name="dropdownEvent">Dropdown event.</param>
    private void InvokeDropdownEvent(DropdownEvent dropdownEvent)
    {
        // Null when nothing is subscribed.
        if (dropdownEvent != null)
            dropdownEvent(this);
    }
}

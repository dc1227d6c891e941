/*
 * Sets a Slider, Toggle, InputField or ScrollRect value without invoking its listeners. It swaps
 * onValueChanged for a shared empty event during the assignment, then puts the original back.
 */
using UnityEngine;
using UnityEngine.UI;

public static class UIEventSyncExtensions
{ 
    /// <summary>
    /// Shared empty events with no listeners; every call reuses them, so they must stay
    /// listener-free.
    /// </summary>
    static Slider.SliderEvent emptySliderEvent = new Slider.SliderEvent();
    static Toggle.ToggleEvent emptyToggleEvent = new Toggle.ToggleEvent();
    static InputField.OnChangeEvent emptyInputFieldEvent = new InputField.OnChangeEvent();
    static ScrollRect.ScrollRectEvent emptyScrollRect = new ScrollRect.ScrollRectEvent();
    
    public static void SetValue(this Slider instance, float value) {
        var orig = instance.onValueChanged;
        instance.onValueChanged = emptySliderEvent;

        instance.value = value;

        instance.onValueChanged = orig;
    }

    public static void SetValue(this Toggle instance, bool value) {
        var orig = instance.onValueChanged;
        instance.onValueChanged = emptyToggleEvent;

        instance.isOn = value;

        instance.onValueChanged = orig;
    }

    public static void SetValue(this InputField instance, string value) {
        var orig = instance.onValueChanged;
        instance.onValueChanged = emptyInputFieldEvent;

        instance.text = value;

        instance.onValueChanged = orig;
    }

    /// <summary>
    /// Only the vertical normalized position is set; horizontal is left as it is.
    /// </summary>
    public static void SetValue(this ScrollRect instance, float value) {
        var orig = instance.onValueChanged;
        instance.onValueChanged = emptyScrollRect;

        instance.verticalNormalizedPosition = value;

        instance.onValueChanged = orig;
    }
}

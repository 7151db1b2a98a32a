/*
 * Moves the caret to the end of any text box inside an element as soon as it gains keyboard focus,
 * using one routed handler on the element.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace EVMETOR.Toolkit
{
    public static class TextBoxExtensions
    {
        /// <summary>
        /// 元素内的文本框获得焦点时，光标移到文本末尾
        /// </summary>
        public static void SetCaretIndexWhenTextboxFocused(this UIElement element)
        {
            element.AddHandler(UIElement.GotKeyboardFocusEvent, new KeyboardFocusChangedEventHandler((s, e) =>
            {
                // The focus event bubbles up from the control that took focus, so OriginalSource
                // is that inner control; anything that is not a TextBox is ignored.
                var textBox = e.OriginalSource as TextBox;
                if (textBox != null)
                    textBox.CaretIndex = textBox.Text.Length;
            }));
        }
    }
}

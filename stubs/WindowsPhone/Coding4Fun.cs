// Plain stand-in for the Coding4Fun phone toolkit's time picker: the device's side sets Value.
using System;
using System.Windows.Controls;

namespace Coding4Fun.Phone.Controls
{
    public class ValueChangedEventArgs<T> : EventArgs where T : struct
    {
        public T? OldValue { get; }
        public T? NewValue { get; }

        public ValueChangedEventArgs(T? oldValue, T? newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }
    }
}

namespace Coding4Fun.Phone.Controls.Toolkit
{
    public class TimeSpanPicker : Control
    {
        TimeSpan? value = TimeSpan.Zero;
        public event EventHandler<ValueChangedEventArgs<TimeSpan>> ValueChanged;

        public TimeSpan? Value
        {
            get { return value; }
            set
            {
                TimeSpan? old = this.value;
                this.value = value;
                if (old != value)
                    ValueChanged?.Invoke(this, new ValueChangedEventArgs<TimeSpan>(old, value));
            }
        }
    }
}

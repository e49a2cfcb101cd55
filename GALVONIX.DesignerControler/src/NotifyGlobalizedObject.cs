/*
 * Base for settings objects that report property changes. Raising goes through
 * callPropertyChanged, which SetAllChanged can mute for each property. MoveHandlers hands
 * subscribers from one object to another, and SetColor turns incoming colors into a form that can
 * be stored.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;

using GALVONIX.Common.Utilities.Globalization;


namespace GALVONIX.DesignerControler
{
    public abstract class NotifyGlobalizedObject : GlobalizedObject,
                                                   INotifyPropertyChanged
    {
        [NonSerialized]
        private PropertyChangedEventHandler _PropertyChanged;

        [NonSerialized]
        private bool _Enabled = true;

        protected void callPropertyChanged(String Name)
        {
            // Notifications are skipped while _Enabled is false, which SetAllChanged sets for
            // NoUpdate properties.
            if (_PropertyChanged != null && _Enabled)
            {
                _PropertyChanged(this, new PropertyChangedEventArgs(Name));
            }
        }

        protected Color SetColor(Color value)
        {
            Color result;

            if (value.IsKnownColor)
            {
                result = value;
            }
            else if (value.ToArgb() == 0 && value.Name.Length == 8)
            {
                result = Color.FromArgb(Convert.ToInt32(value.Name, 16));
            }
            else
            {
                // Rebuilding from the components keeps the value but drops any name.
                result = Color.FromArgb(value.A, value.R, value.G, value.B);
            }
            return result;
        }

        public void MoveHandlers(NotifyGlobalizedObject Source)
        {
            if (Source._PropertyChanged == null)
            {
                return;
            }
            Delegate[] handlers = Source._PropertyChanged.GetInvocationList();

            for (int i = 0; i < handlers.Length; i++)
            {
                // Each handler is removed from Source and added here, so afterwards Source has no
                // subscribers.
                Source._PropertyChanged -= (PropertyChangedEventHandler)handlers[i];
                _PropertyChanged += (PropertyChangedEventHandler)handlers[i];
            }
        }

        public void SetAllChanged(NotifyGlobalizedObject Source)
        {
            BindingFlags flg = BindingFlags.Instance | BindingFlags.Public;

            foreach (PropertyInfo propi in this.GetType().GetProperties(flg))
            {
                if (propi.CanRead && propi.CanWrite)
                {
                    // Decided per property, so a NoUpdate property mutes only its own setter's
                    // notification. Only public properties that can be both read and written are
                    // copied.
                    _Enabled = (propi.GetCustomAttributes(typeof(NoUpdateAttribute), false).Length == 0);
                    propi.SetValue(this, propi.GetValue(Source, null), null);
                }
            }
            // Notifications are turned back on after the loop.
            _Enabled = true;
        }

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _PropertyChanged += value; }
            remove { _PropertyChanged -= value; }
        }
    }

}

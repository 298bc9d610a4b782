/*
 * View model holding a username. Setting it passes the field, the new value and a callback that
 * raises PropertyChanged to MutateVerbose.
 */
using System.ComponentModel;

namespace shortcut._ViewModels
{
    public class Login : INotifyPropertyChanged
    {
        private string _username;

        public string Username
        {
            get { return _username; }
            set { this.MutateVerbose(ref _username, value, args => PropertyChanged?.Invoke(this, args)); }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}

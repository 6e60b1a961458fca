/*
 * One entry of the update list as read from the shared JSON: program name, version label,
 * description text and where its files come from, plus a visibility flag the view can toggle.
 */
using System.Collections.Generic;
using MVVM;
using MVVM.Command;
using System.Windows;

namespace Updater.ViewModels
{
    public class DescriptionUpdate : ViewModelBase
    {
      
        /// <summary>
        /// Unlike the properties below, these two raise no change notification, so the view is not
        /// told when they are replaced.
        /// </summary>
        public string UrlUpdate { get; set; }
        public List<string> FileToUpdate { get; set; }
        private string _nameProgram;

        public string NameProgram
        {
            get { return _nameProgram; }
            set { _nameProgram = value; this.RaisePropertyChanged(() => NameProgram); }
        }
        private string _nameVer;

        public string NameVer
        {
            get { return _nameVer; }
            set { _nameVer = value; this.RaisePropertyChanged(() => NameVer); }
        }
        private string _description;

        

        public string Description
        {
            get { return _description; }
            set { _description = value; this.RaisePropertyChanged(() => Description); }
        }

        private Visibility _isVisible;

        public Visibility IsVisible
        {
            get { return _isVisible; }
            set { _isVisible = value; this.RaisePropertyChanged(() => IsVisible); }
        }

        private RelayCommand _isVisibleCommand;
        public RelayCommand IsVisibleCommand
        {
            get
            {
                return _isVisibleCommand??(_isVisibleCommand= new RelayCommand(OnIsVisibleCommand));
            }
        }

        private void OnIsVisibleCommand()
        {

            // Visibility defaults to Visible, so the first toggle collapses the entry, and Hidden
            // is also turned into Collapsed.
            IsVisible = IsVisible == Visibility.Collapsed ? Visibility.Visible : Visibility.Collapsed;
        }

        public DescriptionUpdate()
        {

        }
    }
}

/*
 * Backs the update window. It holds the entries to install, the advertisement address and browser
 * width, and the version being replaced, and its UpdateCommand installs each entry in turn and
 * then shuts the application down. Installing one entry checks every target path and the download
 * address before touching disk, moves existing files aside to .old copies, downloads the new ones,
 * starts the first file and reports to tracking. If anything throws, the moved files are put back
 * and the error is shown.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Net;
using MVVM;
using MVVM.Command;
using System.Windows;
using System.IO;
using GATracking;

namespace Updater.ViewModels
{
    public class UpdateViewModel : ViewModelBase
    {
        private string _nameVersionOld;

        private ObservableCollection<DescriptionUpdate> _updateList;
        private string _urlAdvertisement;
        private int _widthWebBrowser;
        
        private RelayCommand _updateCommand;

        public UpdateViewModel(ObservableCollection<DescriptionUpdate> updateList, string urlAdvertisement, int widthWebBrowser, string nameVersionOld)
        {
            UpdateList = updateList;
            UrlAdvertisement = urlAdvertisement;
            WidthWebBrowser = widthWebBrowser;
            NameVersionOld = nameVersionOld;
        }

        public string NameVersionOld
        {
            get { return _nameVersionOld; }
            set
            {
                _nameVersionOld = value;
                this.RaisePropertyChanged(() => NameVersionOld);
            }
        }

        /// <summary>
        /// The parameterless constructor lets JsonConvert build an instance from the shared JSON
        /// through the property setters.
        /// </summary>
        public UpdateViewModel()
        {
        }

        public ObservableCollection<DescriptionUpdate> UpdateList
        {
            get { return _updateList; }
            set { _updateList = value; this.RaisePropertyChanged(() => UpdateList); }
        }

        public string UrlAdvertisement
        {
            get { return _urlAdvertisement; }
            set { _urlAdvertisement = value; this.RaisePropertyChanged(() => UrlAdvertisement); }
        }

        public int WidthWebBrowser
        {
            get { return _widthWebBrowser; }
            set { _widthWebBrowser = value; this.RaisePropertyChanged(() => WidthWebBrowser); }
        }

        

       
        public RelayCommand UpdateCommand
        {
            get
            {
                return _updateCommand??(_updateCommand = new RelayCommand(OnUpdateCommand));
            }
        }

        private void OnUpdateCommand()
        {

            // Update catches its own exceptions, so a failed entry does not stop the rest, and
            // shutdown follows regardless of outcome.
            foreach (var descriptionUpdate in UpdateList)
            {
                Update(descriptionUpdate,NameVersionOld);
            }
            System.Windows.Application.Current.Dispatcher.Invoke(System.Windows.Application.Current.Shutdown);
        }
        public static string ApplicationPath
        {
            get { return Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName); }
        }

        /// <summary>
        /// Resolves a file name inside the application folder. The trailing separator keeps a
        /// sibling such as C:\AppOld from matching C:\App. With base C:\App\, sub\a.dll gives
        /// C:\App\sub\a.dll, while ..\a.dll resolves to C:\a.dll and throws.
        /// </summary>
        private static string GetTargetPath(string fileName)
        {
            var basePath = Path.GetFullPath(ApplicationPath).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            var fullPath = Path.GetFullPath(Path.Combine(basePath, fileName));
            if (!fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidOperationException(string.Format("File name '{0}' is outside the application folder.", fileName));
            }
            return fullPath;
        }

        private void Update(DescriptionUpdate program,string version)
        {
            // Paths already moved to .old; the catch block uses this list to undo the moves.
            var moved = new List<string>();
            try
            {
                using (var wc = new WebClient())
                {

                    
                        
                        if (program.FileToUpdate.Count > 0)
                        {
                            // All names and the address are validated up front, so a bad entry
                            // throws before any file is renamed.
                            var targetPaths = program.FileToUpdate.Select(GetTargetPath).ToList();
                            if (!program.UrlUpdate.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                            {
                                throw new InvalidOperationException(string.Format("Update address '{0}' is not HTTPS.", program.UrlUpdate));
                            }
                            if (File.Exists("settings.dat") && !File.Exists(string.Format("{0}{1}.dat", "settings.dat", version)))
                            {
                                File.Copy("settings.dat", string.Format("{0}{1}.dat", "settings.dat", version));
                            }
                            for (var i = 0; i < program.FileToUpdate.Count; i++)
                            {
                                var path = targetPaths[i];
                                if (File.Exists(path))
                                {
                                    // A leftover .old from an earlier run is deleted first, since
                                    // File.Move fails when the destination exists.
                                    if (!File.Exists(string.Format("{0}.old", path)))
                                    {
                                        File.Move(path, string.Format("{0}.old", path));
                                    }
                                    else
                                    {
                                        
                                            File.Delete(string.Format("{0}.old", path));
                                            File.Move(path, string.Format("{0}.old", path));
                                    }
                                    moved.Add(path);
                                }
                                wc.DownloadFile(string.Format("{0}/{1}", program.UrlUpdate, program.FileToUpdate[i]),
                                    targetPaths[i]);
                            }
                            // Once every download has succeeded the list is emptied, so a failure
                            // while starting the program or tracking no longer rolls files back.
                            moved.Clear();


                            // The first listed file is launched through the shell from the
                            // application folder.
                            Process.Start(new ProcessStartInfo
                            {
                                UseShellExecute = true,
                                WorkingDirectory = ApplicationPath,
                                FileName = targetPaths[0]
                            });
                            var tracker = new GATrack(program.NameProgram, "YOUR_TRACKING_ID", "", "updates.example");
                            tracker.Setup(Setup.Setup);

                        }
                       
                   
                }
            }
            catch (Exception e)
            {
                // Each moved path is restored by deleting whatever now sits there and moving its
                // .old copy back.
                foreach (var path in moved)
                {
                    File.Delete(path);
                    File.Move(string.Format("{0}.old", path), path);
                }
                // The error is shown and reported to tracking, and the exception goes no further,
                // so the next entry still runs.
                MessageBox.Show(string.Format("Не удалось обновить {0}: {1}", program.NameProgram, e.Message), program.NameProgram,
                    MessageBoxButton.OK, MessageBoxImage.Error);
                var tracker = new GATrack(program.NameProgram, "YOUR_TRACKING_ID", "", "updates.example");
                tracker.Error(e);
            }
        }


    }
}

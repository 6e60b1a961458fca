/*
 * Checks a web server for a newer release of a named program and, when one exists, shows the
 * release list in a modal window. The downloads run on a BackgroundWorker thread and write their
 * results into captured locals (newText, json, error), which the completion handler reads
 * afterwards. When the check is started from the UI thread, that handler runs back on it, so it
 * can create windows. Each download happens only if the previous one says there is more to fetch.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows;
using Newtonsoft.Json;
using Updater.ViewModels;
using Updater.Views;

namespace Updater.Models
{
    public class Check
    {
        /// <summary>
        /// isExplicit marks a check the user asked for. Only then are "up to date" and failure
        /// results reported; an automatic check stays silent.
        /// </summary>
        public static void CheckUpdateAsync( string name, Version version, bool isExplicit = false)

        {
            var worker = new BackgroundWorker();
            var newText = string.Empty;
            var json = string.Empty;
            Exception error = null;
            worker.DoWork += (sender, args) => {
                try
                {
                    using( var wc = new WebClient())
                    {
                        wc.Encoding = Encoding.UTF8;
                       
                            var str = wc.DownloadString( string.Format("https://updates.example/{0}/{0}.txt", name));
                            if (!string.IsNullOrEmpty(str))
                            {
                                var lines = str.Split(new[] {Environment.NewLine}, StringSplitOptions.RemoveEmptyEntries);
                                // The first non-empty line is parsed as a version. An empty
                                // response skips everything, and a malformed line throws into the
                                // catch below, ending up in error.
                                var latestVersion = new Version(lines[0]);
                                if (version < latestVersion)
                                {
                                
                                    newText = wc.DownloadString(string.Format("https://updates.example/{0}/{0}New.txt",name));
                                    if (newText.Length > 0)
                                    {
                                        // The shared list is fetched only when release notes
                                        // exist, so the completion handler deserializes json only
                                        // after a successful download.
                                        json = wc.DownloadString("https://updates.example/json.txt").Trim();
                                    }
                                
                             
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    error = e;
                }
               
            };
            worker.RunWorkerCompleted +=  delegate(object sender, RunWorkerCompletedEventArgs args) {

                if (error == null && newText.Length > 0)
                {

                    var updates = JsonConvert.DeserializeObject<UpdateViewModel>(json);
                    var update = new UpdaterWindow();
                    // The JSON holds every program's entries. Only those whose NameProgram equals
                    // name go into the view model shown, with the running version passed along as
                    // the old version.
                    var updateViewModel = new UpdateViewModel(
                            new System.Collections.ObjectModel.ObservableCollection<DescriptionUpdate>(

                                updates.UpdateList.Where(c => c.NameProgram == name)),
                            updates.UrlAdvertisement, updates.WidthWebBrowser, version.ToString()

                        );

                   
                    update.DataContext = updateViewModel;
                    var myWindow = new Window { Title = "Обновление программ", Content = update, Height = 600, Width = 800 };
                    var result = myWindow.ShowDialog();
                    // A false dialog result shuts the whole application down through its
                    // dispatcher, and any exception from that is swallowed.
                    if (result == false)
                    {
                        try
                        {
                            if (System.Windows.Application.Current != null)
                            {
                                System.Windows.Application.Current.Dispatcher.Invoke(
                                    System.Windows.Application.Current.Shutdown);
                            }
                        }
                        catch { }
                    }
                }
                else
                {
                    // This branch covers both a failed check and no newer release, including the
                    // case where the notes came back empty.
                    if (isExplicit && error != null)
                    {
                        System.Windows.Forms.MessageBox.Show("Не удалось проверить обновления: " + error.Message, name,
                            System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    }
                    else if (isExplicit)
                    {
                        
                    
                        System.Windows.Forms.MessageBox.Show("У вас самая последняя версия",name,System.Windows.Forms.MessageBoxButtons.OK
                            , System.Windows.Forms.MessageBoxIcon.Asterisk);
                    }
                }
                worker.Dispose();

            };
            worker.RunWorkerAsync();



        }

    }
}

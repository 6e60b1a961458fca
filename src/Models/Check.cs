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
        public static void CheckUpdateAsync( string name, Version version, bool isExplicit = false)

        {
            var worker = new BackgroundWorker();
            var New = string.Empty;
            var jsonObj = string.Empty;
            Exception error = null;
            worker.DoWork += (q, w) => {
                try
                {
                    using( var wc = new WebClient())
                    {
                        wc.Encoding = Encoding.UTF8;
                       
                            var str = wc.DownloadString( string.Format("https://updates.example/{0}/{0}.txt", name));
                            if (!string.IsNullOrEmpty(str))
                            {
                                var l = str.Split(new[] {Environment.NewLine}, StringSplitOptions.RemoveEmptyEntries);
                                var b = new Version(l[0]);
                                if (version < b)
                                {
                                
                                    New = wc.DownloadString(string.Format("https://updates.example/{0}/{0}New.txt",name));
                                    if (New.Length > 0)
                                    {
                                        jsonObj = wc.DownloadString("https://updates.example/json.txt").Trim();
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
            worker.RunWorkerCompleted +=  delegate(object q, RunWorkerCompletedEventArgs w) {

                if (error == null && New.Length > 0)
                {

                    var u = JsonConvert.DeserializeObject<UpdateViewModel>(jsonObj);
                    var update = new UpdaterWindow();
                    var updateViewModel = new UpdateViewModel(
                            new System.Collections.ObjectModel.ObservableCollection<DescriptionUpdate>(

                                u.UpdateList.Where(c => c.NameProgram == name)),
                            u.UrlAdvertisement, u.WidthWebBrowser, version.ToString()

                        );

                   
                    update.DataContext = updateViewModel;
                    var myWindow = new Window { Title = "Обновление программ", Content = update, Height = 600, Width = 800 };
                    var result = myWindow.ShowDialog();
                    if (!result.GetValueOrDefault() && result.HasValue)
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

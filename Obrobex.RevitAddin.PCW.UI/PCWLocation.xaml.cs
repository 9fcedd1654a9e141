/*
 * Shows the project site on a DevExpress map and checks Bing search results against it, updating
 * flags and the scan button's caption on the host MainWindow. Page_Loaded must run first. It
 * caches the host window in _mw and pins the stored latitude and longitude. The search handler
 * then reads and writes that window's location fields.
 */
using Obrobex.Model.Config.Models.Translations;
using DevExpress.Xpf.Map;
using DevExpress.Xpf.Map.Native;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Microsoft.Win32;

namespace Obrobex.RevitAddin.PCW.UI
{
    /// <summary>
    /// Interaction logic for PCWLocation.xaml
    /// </summary>
    public partial class PCWLocation : Page, INotifyPropertyChanged
    {
        PcwLocationTranslation _translation;
        public event PropertyChangedEventHandler PropertyChanged;

        MainWindow _mw;

        protected void OnPropertyChanged(string name)
        {
            // Copying the delegate first means a handler removed between the null check and the
            // call cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        public PcwLocationTranslation Translation
        {
            get { return _translation; }
            // Raising PropertyChanged lets bindings that go through the page's own DataContext
            // pick up a replaced translation object.
            set { _translation = value; OnPropertyChanged("Translation"); }
        }

        public PCWLocation()
        {
            InitializeComponent();           
            Translation = new PcwLocationTranslation();
            DataContext = this;            
        }

        private void bSearch_Click(object sender, RoutedEventArgs e)
        {                                   
        }
        private void ValidationError(object sender, System.Windows.Controls.ValidationErrorEventArgs e)
        {
            // Only newly added validation errors show a message box; removals, when the input
            // becomes valid again, stay silent.
            if (e.Action == ValidationErrorEventAction.Added)
                MessageBox.Show(e.Error.ErrorContent.ToString());
        }

        #region Search
        private void searchProvider_SearchCompleted(object sender, BingSearchCompletedEventArgs e)
        {
            // The caption and the save flag are reset before the cancel and result checks, so a
            // cancelled or failed search leaves LocationNeedSave false with the default caption.
            _mw.PCWMainButtonScan.Content = _mw.Translation.PCWMainButtonScan;

            _mw.LocationNeedSave = false;
            if (e.Cancelled) return;
            if (e.RequestResult.ResultCode != RequestResultCode.Success) return;
            SearchRequestResult result = e.RequestResult;

            if (result != null)
            {
                // Every result with a location overwrites LocationNew, so the last one also decides
                // the flag and the caption.
                foreach (LocationInformation info in result.SearchResults)
                {
                    if (info.Location != null)
                    {
                        _mw.LocationNew = info.Location;
                        // The distance from LocationCoord to LocationNewCoord, read just after
                        // LocationNew is set, is compared with 100 as meters.
                        double meters = _mw.LocationCoord.GetDistanceTo(_mw.LocationNewCoord);
                        if(meters>100)
                        {
                            _mw.PCWMainButtonScan.Content = _mw.Translation.PCWMainButtonScan3;
                            _mw.LocationNeedSave = true;
                            _mw.LocationNewDisplayName = info.DisplayName;                                                                               
                        }
                        else
                        {
                            _mw.PCWMainButtonScan.Content = _mw.Translation.PCWMainButtonScan;
                            _mw.LocationNeedSave = false;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Numbers entries from 1, each as "1) " followed by tab-indented address and location
        /// lines; a null list or null entry yields an empty string.
        /// </summary>
        string ProcessLocationList(List<LocationInformation> results)
        {
            if(results == null) return "";
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < results.Count; i++ )
            {
                builder.Append(string.Format("{0}) {1}", i + 1, ProcessLocationInformation(results[i])));
            }
            return builder.ToString();
        }
        string ProcessLocationInformation(LocationInformation info)
        {
            if (info == null) return "";
            StringBuilder builder = new StringBuilder();
            builder.Append(string.Format("\tAdress: {0}\n", info.Address));
            builder.Append(string.Format("\tLocation: {0}\n", info.Location));
            return builder.ToString();
        }
        #endregion

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            _mw = Window.GetWindow(this) as MainWindow;

            _mw.Location = new GeoPoint() { Latitude = _mw.Latitude, Longitude = _mw.Longitude };

            MapPushpin pin = new MapPushpin();
            pin.Location = _mw.Location;            

            this.mcMap.ShowSearchPanel = true;
            this.mcMap.CenterPoint = _mw.Location;

            MapItemStorage storage = new MapItemStorage();

            // An existing storage on the layer is reused, so the pushpin of an earlier load is
            // cleared before the current one is added.
            if (vectorLayer.Data == null)
                vectorLayer.Data = storage;
            else
                storage = vectorLayer.Data as MapItemStorage;

            storage.Items.Clear();
            storage.Items.Add(new MapPushpin() { Location = _mw.Location });
        }

    }
}

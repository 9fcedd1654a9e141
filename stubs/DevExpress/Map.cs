// Stand-in of the DevExpress WPF map (DevExpress.Xpf.Map, DevExpress.Map), compile-only: the types and
// members the PCW location page names. The map draws nothing; BingSearchDataProvider.Search only
// raises SearchCompleted as cancelled, since no search service can be reached here.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/map", "DevExpress.Xpf.Map")]
[assembly: XmlnsPrefix("http://schemas.devexpress.com/winfx/2008/xaml/map", "dxm")]

namespace DevExpress.Map
{
    public abstract class CoordPoint { }
}

namespace DevExpress.Map.Native
{
    internal static class NamespaceMarker { }
}

namespace DevExpress.Xpf.Map.Native
{
    internal static class NamespaceMarker { }
}

namespace DevExpress.Xpf.Map
{
    public class GeoPoint : DevExpress.Map.CoordPoint
    {
        public GeoPoint() { }
        public GeoPoint(double latitude, double longitude) { Latitude = latitude; Longitude = longitude; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public override string ToString() => string.Format("({0}, {1})", Latitude, Longitude);
    }

    public abstract class LayerBase : Control { }

    public class LayerCollection : ObservableCollection<LayerBase> { }

    [ContentProperty("Layers")]
    public class MapControl : Control
    {
        public LayerCollection Layers { get; } = new LayerCollection();
        public bool ShowSearchPanel { get; set; }
        /// <summary>
        /// CenterPoint is a plain property here, while in DevExpress it is a dependency property,
        /// so a XAML binding set on it works there but fails against this class at load time.
        /// </summary>
        public GeoPoint CenterPoint { get; set; }
    }

    public abstract class InformationDataProviderBase : FrameworkElement { }

    public class InformationLayer : LayerBase
    {
        public InformationDataProviderBase DataProvider { get; set; }
    }

    public class MapItem : FrameworkElement { }

    public class MapPushpin : MapItem
    {
        public GeoPoint Location { get; set; }
    }

    public abstract class MapDataAdapterBase : FrameworkElement { }

    public class MapItemStorage : MapDataAdapterBase
    {
        public ObservableCollection<MapItem> Items { get; } = new ObservableCollection<MapItem>();
    }

    public class VectorLayer : LayerBase
    {
        public MapDataAdapterBase Data { get; set; }
    }

    public class BingSearchOptions : DependencyObject
    {
        public int ResultsCount { get; set; } = 5;
        public bool AutocorrectQuery { get; set; } = true;
    }

    public enum RequestResultCode { Success, BadRequest, ServerError, Timeout }

    public class LocationInformation
    {
        public GeoPoint Location { get; set; }
        public string DisplayName { get; set; }
        public string Address { get; set; }
    }

    public class SearchRequestResult
    {
        public RequestResultCode ResultCode { get; set; }
        public string FaultReason { get; set; }
        public string Keyword { get; set; }
        public int EstimatedMatches { get; set; }
        public List<LocationInformation> SearchResults { get; set; } = new List<LocationInformation>();
    }

    public class BingSearchCompletedEventArgs : EventArgs
    {
        public BingSearchCompletedEventArgs(SearchRequestResult result, bool cancelled) { RequestResult = result; Cancelled = cancelled; }
        public bool Cancelled { get; }
        public SearchRequestResult RequestResult { get; }
    }

    public class BingSearchDataProvider : InformationDataProviderBase
    {
        public string BingKey { get; set; }
        public BingSearchOptions SearchOptions { get; set; } = new BingSearchOptions();
        public event EventHandler<BingSearchCompletedEventArgs> SearchCompleted;

        public void Search(string keyword)
        {
            var result = new SearchRequestResult { Keyword = keyword, ResultCode = RequestResultCode.ServerError, FaultReason = "No search service" };
            // The event is raised synchronously, before Search returns, with an empty
            // SearchResults list. DevExpress sends the request to the Bing service and raises
            // SearchCompleted only when the answer arrives.
            SearchCompleted?.Invoke(this, new BingSearchCompletedEventArgs(result, true));
        }
    }
}

// Stand-in of System.Device.Location.GeoCoordinate (System.Device is not served): the constructor's
// range check and the great-circle distance in metres, the only members the add-in calls.
using System;

namespace System.Device.Location
{
    public class GeoCoordinate
    {
        const double EarthRadius = 6376500.0;

        public GeoCoordinate(double latitude, double longitude)
        {
            if (double.IsNaN(latitude) || latitude < -90.0 || latitude > 90.0)
                throw new ArgumentOutOfRangeException("latitude", "Argument must be in range of -90 to 90");
            if (double.IsNaN(longitude) || longitude < -180.0 || longitude > 180.0)
                throw new ArgumentOutOfRangeException("longitude", "Argument must be in range of -180 to 180");
            Latitude = latitude;
            Longitude = longitude;
        }

        /// <summary>
        /// In System.Device these two properties also have setters, which check the same ranges;
        /// here they are read-only.
        /// </summary>
        public double Latitude { get; }
        public double Longitude { get; }

        /// <summary>Haversine distance in metres.</summary>
        public double GetDistanceTo(GeoCoordinate other)
        {
            if (other == null) throw new ArgumentNullException("other");
            double rad = Math.PI / 180.0;
            double dLat = (other.Latitude - Latitude) * rad, dLon = (other.Longitude - Longitude) * rad;
            double a = Math.Pow(Math.Sin(dLat / 2), 2) + Math.Cos(Latitude * rad) * Math.Cos(other.Latitude * rad) * Math.Pow(Math.Sin(dLon / 2), 2);
            return EarthRadius * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
        }
    }
}

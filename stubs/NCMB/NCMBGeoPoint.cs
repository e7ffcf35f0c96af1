// Stand-in for NIFCLOUD mobile backend's NCMBGeoPoint: a latitude and longitude in degrees.
namespace NCMB
{
    public struct NCMBGeoPoint
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }

        public NCMBGeoPoint(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }
    }
}

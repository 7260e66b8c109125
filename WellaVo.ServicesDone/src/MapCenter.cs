/*
 * Plain latitude and longitude pair for a map position, both starting at zero.
 */
namespace WellaVo.ServicesDone
{
    public class MapCenter
    {
        public MapCenter()
        {
            Latitude = 0;
            Longitude = 0;
        }

        public double Latitude { get; set; }

        public double Longitude { get; set; }
    }
}

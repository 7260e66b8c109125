/*
 * Plain property bag for one custom domain entry tied to a database: verification state, default
 * flag, TTL, destination and error text. It has no logic.
 */
namespace WellaVo.Data.Agent
{
    public class CustomDomain
    {
        public string DatabaseName { get; set; }

        public string DomainName { get; set; }

        public bool IsVerified { get; set; }

        public bool IsDefault { get; set; }

        public string Description { get; set; }

        public int? Ttl { get; set; }

        public string Destination { get; set; }

        public string ErrorMessage { get; set; }
    }
}

/*
 * Relationship kinds 0 to 5, with None (0) as default.
 */
using System.Data.Entity;

namespace WellaVo.Data.Models
{
    public enum RelationshipDegree
    {
        None = 0,
        Partner = 1,
        Child = 2,
        Friend = 3,
        LawRepresentative = 4,
        Other = 5
    }
}

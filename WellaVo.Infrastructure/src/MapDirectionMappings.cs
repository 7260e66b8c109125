/*
 * Maps a compass-style number to a localized direction name using a fixed table of ranges, each
 * created with its bounds in ascending order.
 */
using System;
using WellaVo.Resources;
using WPFLocalizeExtension.Extensions;
using System.Collections.Generic;

namespace WellaVo.Infrastructure
{
    public class MapDirectionMappings
    {
        public double LeftBoundary { get; set; }
        public double RightBoundary { get; set; }
        private string resource;

        /// <summary>
        /// An empty resource name shows "-"; otherwise the key is "WellaVo.Resources:Strings:" plus
        /// the name.
        /// </summary>
        public string DirectionText => string.IsNullOrWhiteSpace(resource)
            ? "-"
            : LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:" + resource);

        private MapDirectionMappings()
        {
        }

        /// <summary>
        /// The bounds are ordered, so Create(15, 0, "North") yields 0 to 15.
        /// </summary>
        public static MapDirectionMappings Create(double left, double right, string resourceText)
        {
            return new MapDirectionMappings
            {
                LeftBoundary = Math.Min(left, right),
                RightBoundary = Math.Max(left, right),
                resource = resourceText
            };
        }

        /// <summary>
        /// IsBetween excludes both ends and IsBetweenOrAt includes them: for 0 to 15, a value of 15
        /// fails the first and passes the second.
        /// </summary>
        public bool IsBetween(double d) { return LeftBoundary < d && d < RightBoundary; }
        public bool IsBetweenOrAt(double d) { return LeftBoundary <= d && d <= RightBoundary; }


        /// <summary>
        /// North appears twice, at both ends of the circle, so 0 and 360 both map to it.
        /// </summary>
        public static List<MapDirectionMappings> CreateMapRange()
        {
            return new List<MapDirectionMappings>
            {
                Create(0, 15, "North"),
                Create(16, 74, "NorthEast"),
                Create(75, 105, "East"),
                Create(106, 164, "SouthEast"),
                Create(165, 195, "South"),
                Create(196, 254, "SouthWest"),
                Create(255, 285, "West"),
                Create(286, 344, "NorthWest"),
                Create(345, 360, "North")
            };
        }

    }
}

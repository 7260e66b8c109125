using System;
using System.ComponentModel.Composition;
using System.Windows.Media;
using Telerik.Windows.Controls.Ribbon;

namespace WellaVo.Infrastructure
{
    /// <summary>
    /// Object for error items on map.
    /// </summary>
    public class MapErrorItem
    {
        /// <summary>
        /// Gets or sets parent of error.
        /// </summary>
        public string ServiceName { get; set; }

        /// <summary>
        /// Gets or sets icon geometry of error.
        /// </summary>
        public Geometry Icon { get; set; }

        /// <summary>
        /// Gets or sets value of object as text.
        /// </summary>
        public string DisplayValue { get; set; }

        /// <summary>
        /// Gets or sets value of object as double.
        /// </summary>
        public double NumberValue { get; set; }

        /// <summary>
        /// Gets or sets color of error.
        /// </summary>
        public SolidColorBrush ErrorColor { get; set; }

        /// <summary>
        /// Gets or sets minimum value.
        /// </summary>
        public double Minimum { get; set; }

        /// <summary>
        /// Gets or sets maximum value.
        /// </summary>
        public double Maximum { get; set; }

        /// <summary>
        /// Gets or sets provider of service.
        /// </summary>
        public TelematicsEnumServiceEnum Provider { get; set; }

        /// <summary>
        /// Gets or sets text of service.
        /// </summary>
        public string ServiceText { get; set; }
    }
}

/*
 * Loads the location rows for the chosen sources and turns each row that has a position into a
 * MapItem. FilterMapCommand runs on a worker task and calls GetData. GetData joins one SQL
 * condition per chosen source with OR and queries LocationDataInfo in a new context.
 * FilterMapCommand then picks each row's coordinates, matches the row to a vehicle by plate number
 * id, and builds the item's info lists and caption. No state is kept between calls.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Telerik.Windows.Controls.Map;
using WellaVo.Data;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;

namespace WellaVo.Fleet.XServerMap
{
    /// <summary>
    /// Builds the PTV map's items from the telematics and cash-desk positions of the chosen
    /// sources; Styletronic positions can be narrowed to one account.
    /// </summary>
    public class MapItemAction
    {
        /// <summary>
        /// The work runs through Task.Run, off the calling thread, and the query runs there too. A
        /// caller that touches UI objects must await the result first.
        /// </summary>
        public Task<List<MapItem>> FilterMapCommand(bool styletronic, bool transAm, bool cashDesk, int? styletronicAccount, ZoomRange zoomRange, List<VehicleDetail> vehicles)
        {
            return Task.Run(() =>
            {
                var items = new List<MapItem>();
                foreach (var data in this.GetData(styletronic, transAm, cashDesk, styletronicAccount))
                {
                    // The position is taken as on the telematics map: telematics first, then the
                    // cash desk, and TransAM's when TransAM is shown.
                    Location? location = null;
                    if (data.TelematicsLatitude != null && data.TelematicsLongitude != null)
                    {
                        location = new Location(data.TelematicsLatitude.Value, data.TelematicsLongitude.Value);
                    }
                    else if (data.CashDeskLatitude != null && data.CashDeskLongitude != null)
                    {
                        location = new Location(data.CashDeskLatitude.Value, data.CashDeskLongitude.Value);
                    }

                    // TransAM coordinates take precedence over the position chosen above whenever
                    // TransAM is shown. For example, a row with both telematics and TransAM
                    // coordinates is placed at its TransAM position.
                    if (transAm && data.TransAmLatitude != null && data.TransAmLongitude != null)
                    {
                        location = new Location(data.TransAmLatitude.Value, data.TransAmLongitude.Value);
                    }

                    // Rows that have no complete coordinate pair from any source produce no map
                    // item.
                    if (location == null)
                    {
                        continue;
                    }

                    // A null vehicles list, or a null plate number id, yields no match. The VIN
                    // then comes from the row, and Model stays null.
                    var vehicle = vehicles?.FirstOrDefault(x => x.PlateNumberId != null && x.PlateNumberId == data.PlateNumberId);
                    // A missing category number is cast from 0.
                    var vehicleType = (VehicleCategoryEnum)(data.CategoryNo ?? 0);
                    var vehicleInfo = new List<FieldItem>
                    {
                        new FieldItem { Label = "VIN", Value = vehicle?.VIN ?? data.VIN },
                        new FieldItem { Label = "Model", Value = vehicle == null ? null : vehicle.BrandName + " " + vehicle.ModelName },
                        new FieldItem { Label = "Driver", Value = data.FullName }
                    };
                    var cashDeskInfo = new List<FieldItem>
                    {
                        new FieldItem { Label = "Device", Value = data.DeviceNo },
                        new FieldItem { Label = "User", Value = data.FullName }
                    };
                    // The caption comes from the first of these that is not null: the cash-desk
                    // plate, then the telematics plate, then the device number.
                    var caption = data.CashDeskPlateNumber ?? data.TelematicsPlateNumber ?? data.DeviceNo;
                    items.Add(new MapItem(data, location.Value, caption, data.CategoryName, zoomRange, vehicleType, vehicleInfo, cashDeskInfo));
                }

                return items;
            });
        }

        private List<LocationDataInfo> GetData(bool styletronic, bool transAm, bool cashDesk, int? styletronicAccount)
        {
            // Each chosen source adds one condition, and the conditions are joined with OR, so a
            // row qualifies when it matches any chosen source.
            var conditions = new List<string>();
            var parameters = new List<SqlParameter>();
            if (cashDesk)
            {
                conditions.Add("(CashDeskId is not null)");
            }

            if (styletronic)
            {
                // The account value is sent as the @account parameter rather than written into the
                // SQL text.
                conditions.Add(styletronicAccount == null
                    ? "(Provider = 2 and TelematicsDeviceId is not null)"
                    : "(Provider = 2 and TelematicsDeviceId is not null and AccountNo = @account)");
                if (styletronicAccount != null)
                {
                    parameters.Add(new SqlParameter("@account", styletronicAccount.Value));
                }
            }

            if (transAm)
            {
                conditions.Add("(TransAmId is not null)");
            }

            // When no source is chosen, the method returns an empty list without opening a
            // database context.
            if (conditions.Count == 0)
            {
                return new List<LocationDataInfo>();
            }

            using (var context = new WellaVoDbContext())
            {
                // For example, with cashDesk and transAm chosen, the SQL is "select * from
                // LocationDataInfo where (CashDeskId is not null) OR (TransAmId is not null)".
                var sql = new StringBuilder("select * from LocationDataInfo where ").Append(string.Join(" OR ", conditions)).ToString();
                // ToList runs the query and loads every row before the context is disposed at the
                // end of the using block.
                return context.Database.SqlQuery<LocationDataInfo>(sql, parameters.ToArray()).ToList();
            }
        }
    }
}

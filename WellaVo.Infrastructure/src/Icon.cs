/*
 * Maps a text identifier to a pair of WPF vector geometries, one drawn with a border and one
 * without, both taken from the running application's resource dictionary. The first read of
 * IconList builds a static catalogue of Icon entries: InitilaizeIconList looks up each key in
 * Application.Current.Resources and wraps each pair in an Icon. Callers go through
 * GetGeometryByServiceName, which scans that catalogue for the first Id that compares equal to the
 * given name and returns one of its two geometries, or Geometry.Empty when nothing matches. The
 * catalogue lives in one static field shared by every caller, so the application's resources must
 * already be loaded before anything first reads it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace WellaVo.Infrastructure {
    /// <summary>
    /// One catalogue entry: a lookup name plus the geometry drawn with a border and the one drawn
    /// without. Instances are plain holders with public setters. Nothing stops a caller from
    /// changing an entry after it is in the shared list, and every later lookup then sees the
    /// change.
    /// </summary>
    public class Icon {
        #region Constructors
        /// <summary>
        /// id is the key that GetGeometryByServiceName matches, and it need not equal the resource
        /// key the geometries came from, as the "Battery New" entry shows. path is not checked.
        /// InitilaizeIconList passes null here whenever a resource key is missing or the resource
        /// is not a PathGeometry.
        /// </summary>
        public Icon(string id, Geometry path, Geometry pathBorderless = null) {
            Id = id;
            Path = path;
            // With no borderless geometry, both properties point at the same Geometry object, so a
            // request with hasBorder false still draws the bordered shape instead of nothing. Only
            // the constructor applies this fallback, and it does not react to PathBorderless being
            // set to null later. Example: new Icon("X", g) gives Path == g and PathBorderless ==
            // g, and new Icon("X", null) leaves both null.
            if (pathBorderless == null) PathBorderless = Path;
            else PathBorderless = pathBorderless;
        }

        #endregion

        #region Static Methods
        /// <summary>
        /// Returns the geometry registered under serviceName: the bordered form when hasBorder is
        /// true, which is the default, and the borderless form otherwise. The lookup is a linear
        /// scan, and the very first call also pays for building the whole catalogue. An unknown
        /// name yields Geometry.Empty, but a known name can still return null when its resource
        /// lookup produced null while the catalogue was built.
        /// </summary>
        public static Geometry GetGeometryByServiceName(string serviceName, bool hasBorder = true) {
            // Reading IconList here is what triggers the lazy build on first use. The getter
            // builds the list before returning it, so this check sees either the built list or
            // whatever list a caller has stored through the public setter.
            if (IconList == null) return Geometry.Empty;
            // String.Compare(string, string) is case-sensitive and uses the current culture, so
            // "gps" does not find the "Gps" entry while "Gps" does. A null serviceName compares
            // equal only to a null Id, and none of the built entries has one, so null ends at
            // Geometry.Empty. If two entries share an Id, FirstOrDefault returns the one added
            // first.
            Icon geoItem = IconList.FirstOrDefault(x => String.Compare(x.Id, serviceName) == 0);
            // Geometry.Empty is a shared geometry with no content, so an unknown name gives
            // callers an object that draws nothing instead of null.
            if (geoItem == null) return Geometry.Empty;
            // Example: GetGeometryByServiceName("Wifi") returns the "Wifi" resource, and
            // GetGeometryByServiceName("Wifi", false) returns "WifiBorderless". For an entry built
            // without a borderless resource, both calls return the same object.
            if (hasBorder) return geoItem.Path;
            return geoItem.PathBorderless;
        }

        /// <summary>
        /// Builds the catalogue by reading each geometry out of Application.Current.Resources. It
        /// must therefore run after the resource dictionaries that define these keys have been
        /// loaded into the application. The IconList getter calls it only while the backing field
        /// is null, and it never rebuilds an existing list. For most short names the borderless key
        /// is the name with a Borderless suffix. Each Id starting with dr_icon_set_ is paired with
        /// the dr_icon_set_monochrom_ key that has the same suffix.
        /// </summary>
        private static void InitilaizeIconList() {
            // This assignment goes through the setter before any Add, and the order matters. Each
            // following IconList.Add reads the IconList getter, which skips re-entering this
            // method only because iconList is already non-null. If a later line throws, the list
            // built so far stays stored and later reads return it without trying again.
            IconList = new List<Icon>();

            // The ResourceDictionary indexer returns null for a key it does not hold. The as cast
            // gives null for a resource of another Geometry type, such as a StreamGeometry. In
            // either case null is stored and nothing throws, and a null borderless value makes the
            // constructor fall back to the bordered geometry. If Application.Current is null, as
            // outside a running WPF application, this line throws a NullReferenceException.
            IconList.Add(new Icon("Zigbee", Application.Current.Resources["Zigbee"] as PathGeometry, Application.Current.Resources["ZigbeeBorderless"] as PathGeometry));
            IconList.Add(new Icon("Battery", Application.Current.Resources["Battery"] as PathGeometry, Application.Current.Resources["BatteryBorderless"] as PathGeometry));
            IconList.Add(new Icon("Wifi", Application.Current.Resources["Wifi"] as PathGeometry, Application.Current.Resources["WifiBorderless"] as PathGeometry));
            IconList.Add(new Icon("Voltage", Application.Current.Resources["Voltage"] as PathGeometry, Application.Current.Resources["VoltageBorderless"] as PathGeometry));
            // GSM, Bluetooth, Gas, Clutch, Break and Temp take their borderless shape from a
            // dr_icon_set_monochrom_ resource instead of a Borderless-suffixed key. Callers still
            // pass only the short Id, so renaming a resource means changing the key string here
            // and not the Id.
            IconList.Add(new Icon("GSM", Application.Current.Resources["GSM"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_gsm"] as PathGeometry));
            IconList.Add(new Icon("Gps", Application.Current.Resources["Gps"] as PathGeometry, Application.Current.Resources["GpsBorderless"] as PathGeometry));
            IconList.Add(new Icon("Bluetooth", Application.Current.Resources["Bluetooth"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_ble"] as PathGeometry));
            IconList.Add(new Icon("Gas", Application.Current.Resources["Gas"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_gas"] as PathGeometry));
            IconList.Add(new Icon("Clutch", Application.Current.Resources["Clutch"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_clutch"] as PathGeometry));
            IconList.Add(new Icon("Break", Application.Current.Resources["Break"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_break"] as PathGeometry));
            IconList.Add(new Icon("EngineTpm", Application.Current.Resources["EngineTpm"] as PathGeometry, Application.Current.Resources["EngineTpmBorderless"] as PathGeometry));
            IconList.Add(new Icon("Flow", Application.Current.Resources["Flow"] as PathGeometry, Application.Current.Resources["FlowBorderless"] as PathGeometry));
            IconList.Add(new Icon("IdCard", Application.Current.Resources["IdCard"] as PathGeometry, Application.Current.Resources["IdCardBorderless"] as PathGeometry));
            IconList.Add(new Icon("KeyNew", Application.Current.Resources["KeyNew"] as PathGeometry, Application.Current.Resources["KeyNewBorderless"] as PathGeometry));
            IconList.Add(new Icon("Plate", Application.Current.Resources["Plate"] as PathGeometry, Application.Current.Resources["PlateBorderless"] as PathGeometry));
            IconList.Add(new Icon("Serial", Application.Current.Resources["Serial"] as PathGeometry, Application.Current.Resources["SerialBorderless"] as PathGeometry));
            IconList.Add(new Icon("Temp", Application.Current.Resources["Temp"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_temp_10"] as PathGeometry));
            IconList.Add(new Icon("AxialLoad", Application.Current.Resources["AxialLoad"] as PathGeometry, Application.Current.Resources["AxialLoadBorderless"] as PathGeometry));
            IconList.Add(new Icon("EngineHour", Application.Current.Resources["EngineHour"] as PathGeometry, Application.Current.Resources["EngineHourBorderless"] as PathGeometry));
            IconList.Add(new Icon("GasLevel", Application.Current.Resources["GasLevel"] as PathGeometry, Application.Current.Resources["GasLevelBorderless"] as PathGeometry));
            IconList.Add(new Icon("Mileage", Application.Current.Resources["Mileage"] as PathGeometry, Application.Current.Resources["MileageBorderless"] as PathGeometry));
            IconList.Add(new Icon("RPM", Application.Current.Resources["RPM"] as PathGeometry, Application.Current.Resources["RPMBorderless"] as PathGeometry));
            IconList.Add(new Icon("Speed", Application.Current.Resources["Speed"] as PathGeometry, Application.Current.Resources["SpeedBorderless"] as PathGeometry));
            IconList.Add(new Icon("Status", Application.Current.Resources["Status"] as PathGeometry, Application.Current.Resources["StatusBorderless"] as PathGeometry));
            IconList.Add(new Icon("FuelLevel", Application.Current.Resources["FuelLevel"] as PathGeometry, Application.Current.Resources["FuelLevelBorderless"] as PathGeometry));
            // This Id contains a space and matches neither of its resource keys. Callers must pass
            // "Battery New" exactly, and it is a separate entry from "Battery" and
            // "dr_icon_set_battery".
            IconList.Add(new Icon("Battery New", Application.Current.Resources["dr_icon_set_car_battery"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_car_battery"] as PathGeometry));
            // From this line on, the Id equals the bordered resource key, and the borderless key
            // inserts monochrom_ after dr_icon_set_. Adding an icon of this kind takes both
            // resources plus one line here, with all three strings kept in step.
            IconList.Add(new Icon("dr_icon_set_database_line", Application.Current.Resources["dr_icon_set_database_line"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_database_line"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_tyre_line", Application.Current.Resources["dr_icon_set_tyre_line"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_tyre_line"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_obd_line", Application.Current.Resources["dr_icon_set_obd_line"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_obd_line"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_position", Application.Current.Resources["dr_icon_set_position"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_position"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_info_line", Application.Current.Resources["dr_icon_set_info_line"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_info_line"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_gps", Application.Current.Resources["dr_icon_set_gps"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_gps"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_bong_line", Application.Current.Resources["dr_icon_set_bong_line"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_bong_line"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_message", Application.Current.Resources["dr_icon_set_message"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_message"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_voucher_line", Application.Current.Resources["dr_icon_set_voucher_line"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_voucher_line"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_facebook_line", Application.Current.Resources["dr_icon_set_facebook_line"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_facebook_line"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_altitude", Application.Current.Resources["dr_icon_set_altitude"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_altitude"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_truck", Application.Current.Resources["dr_icon_set_truck"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_truck"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_eurowag", Application.Current.Resources["dr_icon_set_eurowag"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_eurowag"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_user_67", Application.Current.Resources["dr_icon_set_user_67"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_user_67"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_ce", Application.Current.Resources["dr_icon_set_ce"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_ce"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_time", Application.Current.Resources["dr_icon_set_time"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_time"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_e1", Application.Current.Resources["dr_icon_set_e1"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_e1"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_temp_84", Application.Current.Resources["dr_icon_set_temp_84"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_temp_84"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_visible_line", Application.Current.Resources["dr_icon_set_visible_line"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_visible_line"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_pie_line", Application.Current.Resources["dr_icon_set_pie_line"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_pie_line"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_transport_line", Application.Current.Resources["dr_icon_set_transport_line"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_transport_line"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_phonebook", Application.Current.Resources["dr_icon_set_phonebook"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_phonebook"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_shopping_in_line", Application.Current.Resources["dr_icon_set_shopping_in_line"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_shopping_in_line"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_invoice", Application.Current.Resources["dr_icon_set_invoice"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_invoice"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_not_visible_line", Application.Current.Resources["dr_icon_set_not_visible_line"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_not_visible_line"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_camera_line", Application.Current.Resources["dr_icon_set_camera_line"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_camera_line"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_email_line", Application.Current.Resources["dr_icon_set_email_line"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_email_line"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_world", Application.Current.Resources["dr_icon_set_world"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_world"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_warning", Application.Current.Resources["dr_icon_set_warning"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_warning"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_video", Application.Current.Resources["dr_icon_set_video"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_video"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_apple", Application.Current.Resources["dr_icon_set_apple"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_apple"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_bullet_list_line", Application.Current.Resources["dr_icon_set_bullet_list_line"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_bullet_list_line"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_form_check_line", Application.Current.Resources["dr_icon_set_form_check_line"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_form_check_line"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_blackbox_74", Application.Current.Resources["dr_icon_set_blackbox_74"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_blackbox_74"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_cash", Application.Current.Resources["dr_icon_set_cash"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_cash"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_edit", Application.Current.Resources["dr_icon_set_edit"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_edit"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_research", Application.Current.Resources["dr_icon_set_research"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_research"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_product_line", Application.Current.Resources["dr_icon_set_product_line"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_product_line"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_adjust_line", Application.Current.Resources["dr_icon_set_adjust_line"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_adjust_line"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_download_line", Application.Current.Resources["dr_icon_set_download_line"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_download_line"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_ec_card_line", Application.Current.Resources["dr_icon_set_ec_card_line"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_ec_card_line"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_print", Application.Current.Resources["dr_icon_set_print"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_print"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_sale_line", Application.Current.Resources["dr_icon_set_sale_line"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_sale_line"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_money_line", Application.Current.Resources["dr_icon_set_money_line"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_money_line"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_user_80", Application.Current.Resources["dr_icon_set_user_80"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_user_80"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_service", Application.Current.Resources["dr_icon_set_service"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_service"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_search_line", Application.Current.Resources["dr_icon_set_search_line"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_search_line"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_calendar_week", Application.Current.Resources["dr_icon_set_calendar_week"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_calendar_week"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_employee_line", Application.Current.Resources["dr_icon_set_employee_line"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_employee_line"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_blackbox_28", Application.Current.Resources["dr_icon_set_blackbox_28"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_blackbox_28"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_route", Application.Current.Resources["dr_icon_set_route"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_route"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_task", Application.Current.Resources["dr_icon_set_task"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_task"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_train", Application.Current.Resources["dr_icon_set_train"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_train"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_stats_line_126", Application.Current.Resources["dr_icon_set_stats_line_126"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_stats_line_126"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_modul", Application.Current.Resources["dr_icon_set_modul"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_modul"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_pending", Application.Current.Resources["dr_icon_set_pending"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_pending"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_note", Application.Current.Resources["dr_icon_set_note"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_note"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_add_user_line", Application.Current.Resources["dr_icon_set_add_user_line"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_add_user_line"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_master_card", Application.Current.Resources["dr_icon_set_master_card"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_master_card"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_processor", Application.Current.Resources["dr_icon_set_processor"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_processor"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_facebook_love", Application.Current.Resources["dr_icon_set_facebook_love"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_facebook_love"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_add", Application.Current.Resources["dr_icon_set_add"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_add"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_clock_line", Application.Current.Resources["dr_icon_set_clock_line"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_clock_line"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_wagon", Application.Current.Resources["dr_icon_set_wagon"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_wagon"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_duration", Application.Current.Resources["dr_icon_set_duration"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_duration"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_phone", Application.Current.Resources["dr_icon_set_phone"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_phone"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_whatsapp", Application.Current.Resources["dr_icon_set_whatsapp"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_whatsapp"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_bar_line_129", Application.Current.Resources["dr_icon_set_bar_line_129"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_bar_line_129"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_banana", Application.Current.Resources["dr_icon_set_banana"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_banana"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_facebook_comment", Application.Current.Resources["dr_icon_set_facebook_comment"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_facebook_comment"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_battery", Application.Current.Resources["dr_icon_set_battery"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_battery"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_bold_line", Application.Current.Resources["dr_icon_set_bold_line"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_bold_line"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_tomato", Application.Current.Resources["dr_icon_set_tomato"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_tomato"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_facebook_like", Application.Current.Resources["dr_icon_set_facebook_like"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_facebook_like"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_room", Application.Current.Resources["dr_icon_set_room"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_room"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_logout_line", Application.Current.Resources["dr_icon_set_logout_line"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_logout_line"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_fav_line", Application.Current.Resources["dr_icon_set_fav_line"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_fav_line"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_delete", Application.Current.Resources["dr_icon_set_delete"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_delete"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_service_line", Application.Current.Resources["dr_icon_set_service_line"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_service_line"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_ex", Application.Current.Resources["dr_icon_set_ex"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_ex"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_tick", Application.Current.Resources["dr_icon_set_tick"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_tick"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_network", Application.Current.Resources["dr_icon_set_network"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_network"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_voucher_part_line", Application.Current.Resources["dr_icon_set_voucher_part_line"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_voucher_part_line"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_gateway", Application.Current.Resources["dr_icon_set_gateway"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_gateway"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_cash_line", Application.Current.Resources["dr_icon_set_cash_line"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_cash_line"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_trailer", Application.Current.Resources["dr_icon_set_trailer"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_trailer"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_orange", Application.Current.Resources["dr_icon_set_orange"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_orange"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_power", Application.Current.Resources["dr_icon_set_power"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_power"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_evernote", Application.Current.Resources["dr_icon_set_evernote"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_evernote"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_support_line", Application.Current.Resources["dr_icon_set_support_line"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_support_line"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_user_detail_line", Application.Current.Resources["dr_icon_set_user_detail_line"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_user_detail_line"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_car", Application.Current.Resources["dr_icon_set_car"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_car"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_cpu", Application.Current.Resources["dr_icon_set_cpu"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_cpu"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_sd", Application.Current.Resources["dr_icon_set_sd"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_sd"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_stats_line_128", Application.Current.Resources["dr_icon_set_stats_line_128"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_stats_line_128"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_stack_line", Application.Current.Resources["dr_icon_set_stack_line"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_stack_line"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_social_line", Application.Current.Resources["dr_icon_set_social_line"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_social_line"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_weight_Kopie_9", Application.Current.Resources["dr_icon_set_weight_Kopie_9"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_weight_Kopie_9"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_id", Application.Current.Resources["dr_icon_set_id"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_id"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_menue_line", Application.Current.Resources["dr_icon_set_menue_line"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_menue_line"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_insta_line", Application.Current.Resources["dr_icon_set_insta_line"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_insta_line"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_shopping_out_line", Application.Current.Resources["dr_icon_set_shopping_out_line"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_shopping_out_line"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_alarm", Application.Current.Resources["dr_icon_set_alarm"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_alarm"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_wireless", Application.Current.Resources["dr_icon_set_wireless"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_wireless"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_cash_part_line", Application.Current.Resources["dr_icon_set_cash_part_line"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_cash_part_line"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_ec_card_part_line", Application.Current.Resources["dr_icon_set_ec_card_part_line"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_ec_card_part_line"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_minus_line", Application.Current.Resources["dr_icon_set_minus_line"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_minus_line"] as PathGeometry));
            IconList.Add(new Icon("dr_icon_set_group_line", Application.Current.Resources["dr_icon_set_group_line"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_group_line"] as PathGeometry));
            // The order of the Add calls only matters when two entries share an Id, because
            // lookups return the earliest match.
            IconList.Add(new Icon("dr_icon_set_weight", Application.Current.Resources["dr_icon_set_weight"] as PathGeometry, Application.Current.Resources["dr_icon_set_monochrom_weight"] as PathGeometry));
        }

        #endregion

        #region Properties
        /// <summary>
        /// Shared catalogue behind every lookup. The getter builds it on first read, so it does not
        /// return null unless InitilaizeIconList throws before its first assignment.
        /// </summary>
        public static List<Icon> IconList {
            get {
                // This null check is the only thing that triggers a build. Once any list is
                // stored, even an empty or partly filled one, it is returned as is.
                if (iconList == null) InitilaizeIconList();
                return iconList;
            }
            // Assigning a list replaces the catalogue for every caller, and assigning null makes
            // the next read rebuild it from the application resources. The stored reference is
            // used directly, so later changes made to that list by whoever assigned it also show
            // up in lookups.
            set { iconList = value; }
        }

        /// <summary>
        /// Matched against serviceName with a case-sensitive, culture-aware comparison. It is
        /// independent of the resource keys.
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// Bordered geometry, returned when hasBorder is true. It is null when its resource was
        /// missing or was not a PathGeometry.
        /// </summary>
        public Geometry Path { get; set; }
        /// <summary>
        /// Borderless geometry. When none is given, the constructor sets it to Path, so the two may
        /// be the same object.
        /// </summary>
        public Geometry PathBorderless { get; set; }
        #endregion

        #region Fields
        /// <summary>
        /// Backing store for IconList. It is null until IconList is first read, and again after
        /// null is assigned through the property. Because it is static, it holds one catalogue
        /// shared by every caller.
        /// </summary>
        private static List<Icon> iconList;
        #endregion
    }
}

/*
 * Finds the rooms registered at a company address that matches a booking location. It loads the
 * listed companies' addresses that have no ThruDate. It picks the first one that matches either
 * the structured address or, when that is null, the free-text address. It then returns that
 * address's rooms, and an empty list means no match or not enough input.
 */
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using System;
using System.Collections.Generic;
using System.Linq;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.Booking
{
    public static class RoomHelper
    {
        public static List<CompanyAddressRoom> GetRoomsByAddress(WellaVoDbContext context, ApiAddress address, string addressText, List<int> customerContractractorIds)
        {
            List<CompanyAddressRoom> roomList = new List<CompanyAddressRoom>();
          
            // With no company ids, or with neither a structured address nor a text address, an
            // empty list is returned and the database is not queried.
            if (customerContractractorIds == null || customerContractractorIds.Count == 0 || (address == null && string.IsNullOrEmpty(addressText))) { 
                return roomList; 
            }

            // ToList runs the query once, so the loop below works on an in-memory list of
            // addresses.
            var customerContractractorAddresses = context.CompanyAddress.Where(x => x.ThruDate == null && customerContractractorIds.Contains(x.CompanyId)).ToList();
            CompanyAddress roomAddress = null;
            // This is null only when addressText is null. The guard above means address is then
            // non-null, so the text branch, which needs address to be null, never reads a null
            // value.
            string addressTextLower = addressText?.ToLower();
            foreach (var customerContractractorAddress in customerContractractorAddresses)
            {
                if(address!=null)
                {
                    //Ak se address mapuje na neco v systemu
                    //overeni country Code
                    if (address.Country.Length == customerContractractorAddress.Country.Code.Length &&  string.Compare(address.Country, customerContractractorAddress.Country.Code, true)==0 && 
                        string.Compare(address.City, customerContractractorAddress.City, true)==0)
                    {
                        // The street matches on case-insensitive equality or on case-sensitive
                        // containment in either direction, e.g. "Main St 5" contains "Main St".
                        // Country code and city must already match ignoring case.
                        if (string.Compare(address.Address, customerContractractorAddress.Address, true) == 0 || address.Address.Contains(customerContractractorAddress.Address) || customerContractractorAddress.Address.Contains(address.Address))
                        {
                            roomAddress = customerContractractorAddress;
                            // The first matching address wins and the remaining addresses are not
                            // checked.
                            break;
                        }
                    }
                }

                //Ak se hleda v string a da se najit address bez standartizace
                if (address == null && addressTextLower.ToLower().Contains(customerContractractorAddress.Country.Code.ToLower()) &&
                        addressTextLower.Contains(customerContractractorAddress.City.ToLower()) && addressTextLower.Contains(customerContractractorAddress.Address.ToLower()))
                {
                    // A text match needs the lowered country code, city and street each to appear
                    // somewhere in the lowered text, e.g. "main st 5, prague, cz" matches CZ,
                    // Prague and Main St 5.
                    roomAddress = customerContractractorAddress;
                    break;
                }
                
            }

            if (roomAddress!=null)
            {
                // Rooms are loaded only for the single matched address.
                var rooms = context.CompanyAddressRoom.Where(x =>x.CompanyAddressId==roomAddress.Id).ToList();
                if(rooms!=null && rooms.Count>0)
                {
                    roomList.AddRange(rooms);
                }
            }

            return roomList;
        }
    }
}

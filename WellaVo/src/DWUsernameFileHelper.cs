/*
 * Every public method loads the whole file, looks up or replaces one entry and, when changing it,
 * writes the full list back. A lookup builds an entry that carries only Owner and matches it with
 * DWUserJson.Equals.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace WellaVo
{
    /// <summary>
    /// Keeps the DocuWare credentials that users chose to remember, one entry per WellaVo user, in a
    /// JSON file in the user's local application data folder. The values arrive protected.
    /// </summary>
    public static class DWUsernameFileHelper
    {
        private static readonly string FilePath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "WellaVo", "DWUsers.json");

        public static DWUserJson GetUsername(string owner)
        {
            var entry = new DWUserJson { Owner = owner };
            // Null when the file is missing or no entry matches.
            return Load().FirstOrDefault(x => x.Equals(entry));
        }

        public static void SaveUsername(string owner, string dwUser, string dwPassword)
        {
            var users = Load();
            var entry = new DWUserJson { Owner = owner, DWUser = dwUser, DWPassword = dwPassword };
            // Removing first replaces an entry equal to the new one instead of adding a second.
            users.Remove(entry);
            users.Add(entry);
            Save(users);
        }

        public static void RemoveUserName(DWUserJson user)
        {
            var users = Load();
            users.Remove(user);
            Save(users);
        }

        private static List<DWUserJson> Load()
        {
            if (!File.Exists(FilePath))
            {
                return new List<DWUserJson>();
            }
            // A file holding JSON null yields an empty list.
            return JsonConvert.DeserializeObject<List<DWUserJson>>(File.ReadAllText(FilePath)) ?? new List<DWUserJson>();
        }

        private static void Save(List<DWUserJson> users)
        {
            // Creates the WellaVo folder on first save; WriteAllText then overwrites the whole
            // file.
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(users));
        }
    }
}

/*
 * Keeps the database list of securable screen actions in step with the loaded view model classes
 * and answers permission questions for the current user. RegisterCommands finds each method marked
 * with CommandSecurityAttribute and adds a FormAction keyed by assembly name, form name and action
 * name. It also deletes actions whose method exists but has lost the attribute, along with their
 * permissions. The check methods turn a view model type name and an "On…Command" method name into
 * these same form and action names, so registration and checks agree on the keys.
 */
using WellaVo.Data.Models;
using WellaVo.Resources;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Reflection;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.Infrastructure.Security
{
    public static class PermissionLoader
    {
        /// <summary>
        /// Counts come back through out parameters, in the order the role panes read them (all
        /// actions, added, removed), and stay zero if the database work throws before they are set.
        /// </summary>
        public static void RegisterCommands(out int actionsTotal, out int registeredActions, out int deregisteredActions)
        {
            registeredActions = deregisteredActions = actionsTotal = 0;

            using (var db = new WellaVoDbContext())
            {
                // Loaded into Local up front so the loops below query the in-memory sets and see
                // additions and removals made earlier in this run.
                db.FormAction.Load();
                db.ActionPermission.Load();

                // Every class in a namespace containing "WellaVo" whose name contains "ViewModel"
                // counts as a screen. GetTypes throws if any loaded assembly has a type that
                // cannot be loaded.
                var commandMethods =
                    AppDomain.CurrentDomain.GetAssemblies()
                        .SelectMany(s => 
                        s.GetTypes() )
                        .Where(a => a.IsClass && 
                        a.Namespace != null && 
                        a.Namespace.Contains("WellaVo") 
                        && a.Name.Contains("ViewModel")).ToList();

                foreach (Type t in commandMethods)
                {
                    string formName = null;
                    string moduleName = null;
                    string actionName = null;

                    // The assembly's simple name serves as the module key.
                    moduleName = Assembly.GetAssembly(t).GetName().Name;
                    formName = ParseFormName(t.Name);
                    // Types whose names contain "ViewModel" only after a prefix still parse; the
                    // form name is the part before it.
                    if (!string.IsNullOrWhiteSpace(formName))
                    {
                        var commands = t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).Where(m => m.GetCustomAttributes(typeof(CommandSecurityAttribute), false).Length > 0);
                        var securityMethodNames = t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).Where(m => m.GetCustomAttributes(typeof(CommandSecurityAttribute), false).Length == 0).Select(m => m.Name);
                        // An action is dropped when its "On" + ActionName + "Command" method
                        // exists without the attribute; actions whose method is gone entirely are
                        // kept.
                        foreach (FormAction action in db.FormAction.Local.Where(m => securityMethodNames.Contains("On" + m.ActionName + "Command") && m.FormName == formName && m.ModuleName == moduleName).ToList())
                        {
                            DeRegisterAction(action, db);
                            deregisteredActions++;
                        }
                        foreach (MethodInfo m in commands)
                        {
                            actionName = ParseMethodName(m.Name);
                            // Local includes actions added earlier in this loop, so two overloads
                            // with the same name add only one row.
                            if (!db.FormAction.Local.Any(a => a.ModuleName == moduleName && a.FormName == formName && a.ActionName == actionName))
                            {
                                var action = new FormAction()
                                {
                                    ModuleName = moduleName,
                                    FormName = formName,
                                    ActionName = actionName,
                                };
                                // A marked method not named "On…Command" makes ParseMethodName
                                // throw, which aborts the run before SaveChanges.
                                db.FormAction.Add(action);
                                registeredActions++;
                            }
                        }
                    }
                }

                // One save commits all additions and deletions together.
                db.SaveChanges();

                // Counted in the database after the save, so it reflects the stored total.
                actionsTotal = db.FormAction.Count();
            }
        }

        public static void CheckCommandAllowed(string moduleName, string formName, string commandName)
        {
            // Callers pass the raw type and method names; a form name lacking "ViewModel" becomes
            // null here.
            if (!IsCommandAllowed(moduleName, ParseFormName(formName), ParseMethodName(commandName)))
            {
                throw new Exception(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:ErrorInsufficientRights"));
            }

        }

        public static bool IsCommandAllowed(string moduleName, string formName, string commandName)
        {
            using (var db = new WellaVoDbContext())
            {
                var userName = db.GetUserName();
                // On Azure the configured SQL login name replaces the name reported by the
                // context.
                if (ApplicationSettings.WorksWithAzure)
                {
                    userName = ApplicationSettings.SqlUsername;
                }
                // Members of the role named "HCAdmin" pass every check without consulting the
                // permissions.
                bool isAdministrator = db.DbRoleMapping.Where(r => r.UserName == userName && r.RoleName == "HCAdmin").Any();

                return isAdministrator || db.HasPermission(moduleName, formName, commandName, userName);
            }
        }

        public static List<FormAction> GetUserAllowedCommands()
        {
            using (var db = new WellaVoDbContext())
            {
                var userName = db.GetUserName();
                List<ActionPermission> actionPermission = new List<ActionPermission>();
                List<FormAction> userFormActions = new List<FormAction>();
                // The user name matches without regard to case, unlike the exact match in
                // IsCommandAllowed.
                foreach (var role in db.DbRoleMapping.Where(x => string.Compare(x.UserName, userName, true) == 0).ToList())
                {
                    actionPermission.AddRange(db.ActionPermission.Where(x => x.RoleId == role.RoleId && x.IsAllowed == true).ToList());
                }

                // An action allowed by several of the user's roles appears once per role in the
                // result.
                foreach (var actionPerrmision in actionPermission)
                {
                    FormAction fomrAction = db.FormAction.FirstOrDefault(x => x.Id == actionPerrmision.ActionId);
                    if (fomrAction != null)
                    {
                        userFormActions.Add(fomrAction);
                    }
                }

                return userFormActions;
            }

        }


        private static void DeRegisterAction(FormAction action, WellaVoDbContext db)
        {
            // Permission rows go first so no ActionPermission keeps pointing at the removed
            // action; removing an entity from Local marks it deleted in Entity Framework.
            db.ActionPermission.RemoveRange(db.ActionPermission.Local.Where(a => a.ActionId == action.Id));
            db.FormAction.Local.Remove(action);
        }

        private static string ParseFormName(string formName)
        {
            var i = formName.IndexOf("ViewModel");
            if (i == -1) return null;
            return formName.Substring(0, i);
        }

        private static string ParseMethodName(string methodName)
        {
            if (!methodName.StartsWith("On") || !methodName.EndsWith("Command"))
            {
                throw new Exception(string.Format(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:ErrorIllegalMethodName"), methodName));
            }
            // The length drops both affixes: "OnSaveCommand" has 13 characters, giving
            // Substring(2, 13 - 7 - 2 = 4) = "Save".
            return methodName.Substring("On".Length, methodName.Length - "Command".Length - 2);
        }
    }
}

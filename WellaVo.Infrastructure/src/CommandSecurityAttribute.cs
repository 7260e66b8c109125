using System;
using WellaVo.Infrastructure.Security;

namespace WellaVo.Infrastructure
{
#if !SILVERLIGHT
    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Assembly | AttributeTargets.Module)]
    public class CommandSecurityAttribute : Attribute
    {
        private string module;
        private string form;
        private string command;

        public void Init(object instance, System.Reflection.MethodBase method, object[] args)
        {
            string typeName = method.DeclaringType.FullName;
            int lastIndex = typeName.LastIndexOf('.');
            module = typeName.Remove(lastIndex);
            form = typeName.Remove(0, lastIndex+1);
            command = method.Name;
        }

        public void OnEntry()
        {
            PermissionLoader.CheckCommandAllowed(module, form, command);
        }

        public void OnExit()
        {
        }

        public void OnException(Exception exception)
        {
        }
    }
#endif
}

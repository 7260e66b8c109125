namespace WellaVo.Tests
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection.Metadata;
    using System.Reflection.Metadata.Ecma335;
    using System.Reflection.PortableExecutable;
    using WellaVo.Infrastructure;
    using Xunit;

    public class CommandSecurityTests
    {
        /// <summary>
        /// The only [CommandSecurity] command built so far sits on PaneViewModelBase, a type that
        /// Mono cannot load (its commands take WPF types). So the command's IL, as the build wove
        /// it, is read from WellaVo.Infrastructure.dll: the permission check
        /// (CommandSecurityAttribute's Init, then OnEntry) comes before the body's first call, and
        /// a catch hands the body's exceptions to OnException.
        /// </summary>
        [Fact]
        public void ACommandChecksItsPermissionBeforeItsBody()
        {
            using (var pe = new PEReader(File.OpenRead(typeof(CommandSecurityAttribute).Assembly.Location)))
            {
                var metadata = pe.GetMetadataReader();
                var command = metadata.MethodDefinitions.Select(metadata.GetMethodDefinition).Single(m =>
                    metadata.GetString(m.Name) == "OnShowDocuWareCommand"
                    && metadata.GetString(metadata.GetTypeDefinition(m.GetDeclaringType()).Name) == "PaneViewModelBase");
                var body = pe.GetMethodBody(command.RelativeVirtualAddress);
                var il = body.GetILBytes();

                // The methods that call, callvirt and newobj name, in order: "Type.Method".
                var calls = new List<string>();
                for (var i = 0; i + 4 < il.Length; i++)
                {
                    if (il[i] == 0x28 || il[i] == 0x6F || il[i] == 0x73)
                    {
                        var handle = MetadataTokens.EntityHandle(BitConverter.ToInt32(il, i + 1));
                        if (handle.Kind == HandleKind.MethodDefinition && MetadataTokens.GetRowNumber(handle) <= metadata.MethodDefinitions.Count)
                        {
                            var method = metadata.GetMethodDefinition((MethodDefinitionHandle)handle);
                            calls.Add(metadata.GetString(metadata.GetTypeDefinition(method.GetDeclaringType()).Name) + "." + metadata.GetString(method.Name));
                            i += 4;
                        }
                        else if (handle.Kind == HandleKind.MemberReference && MetadataTokens.GetRowNumber(handle) <= metadata.MemberReferences.Count)
                        {
                            calls.Add("." + metadata.GetString(metadata.GetMemberReference((MemberReferenceHandle)handle).Name));
                            i += 4;
                        }
                    }
                }

                Assert.Equal(
                    new[] { ".ctor", "Init", "OnEntry", "OnExit", "OnException" },
                    calls.Where(c => c.StartsWith("CommandSecurityAttribute.")).Select(c => c.Substring(25)));
                var firstOfBody = calls.FindIndex(c => c.StartsWith("PaneViewModelBase."));
                Assert.True(firstOfBody > calls.IndexOf("CommandSecurityAttribute.OnEntry"));
                Assert.Contains(body.ExceptionRegions, r => r.Kind == ExceptionRegionKind.Catch
                    && metadata.GetString(metadata.GetTypeReference((TypeReferenceHandle)r.CatchType).Name) == "Exception");
            }
        }
    }
}

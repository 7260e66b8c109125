// Stand-in for the MethodDecorator.Fody weaver (not served). Fody runs it on each part's assembly
// after compiling. Every method that carries a decorator attribute (one with the methods
// Init(object, MethodBase, object[]), OnEntry(), OnExit() and OnException(Exception), as
// IMethodDecorator has) is rewritten to
//     var decorator = new TheAttribute();
//     decorator.Init(this or null, MethodBase.GetMethodFromHandle(method, type), new object[] { arguments });
//     decorator.OnEntry();
//     try { body; decorator.OnExit(); } catch (Exception exception) { decorator.OnException(exception); throw; }
using System.Collections.Generic;
using System.Linq;
using Fody;
using Mono.Cecil;
using Mono.Cecil.Cil;
using Mono.Cecil.Rocks;

namespace MethodDecorator.Fody
{
    public class ModuleWeaver : BaseModuleWeaver
    {
        private MethodReference getMethodFromHandle;
        private TypeReference exceptionType;

        public override bool ShouldCleanReference => false;

        public override IEnumerable<string> GetAssembliesForScanning()
        {
            yield return "mscorlib";
            yield return "netstandard";
            yield return "System.Runtime";
        }

        public override void Execute()
        {
            var methodBase = this.FindTypeDefinition("System.Reflection.MethodBase");
            this.getMethodFromHandle = this.ModuleDefinition.ImportReference(
                methodBase.Methods.Single(m => m.Name == "GetMethodFromHandle" && m.Parameters.Count == 2));
            this.exceptionType = this.ModuleDefinition.ImportReference(this.FindTypeDefinition("System.Exception"));

            // Only attributes placed on a method are woven; MethodDecorator.Fody also applies
            // decorators placed on the module or assembly.
            foreach (var method in this.ModuleDefinition.GetTypes().SelectMany(t => t.Methods).Where(m => m.HasBody && !m.IsConstructor).ToList())
            {
                foreach (var attribute in method.CustomAttributes.Where(a => this.IsDecorator(a.AttributeType)).ToList())
                {
                    // MethodDecorator.Fody also weaves decorators with constructor arguments; this
                    // stub reports each one as an error and weaves it nowhere.
                    if (attribute.HasConstructorArguments)
                    {
                        this.WriteError($"{attribute.AttributeType.Name} on {method.FullName}: only decorators without constructor arguments are woven.", method);
                        continue;
                    }
                    this.Decorate(method, attribute.AttributeType);
                    this.WriteDebug($"{attribute.AttributeType.Name} woven into {method.FullName}");
                }
            }
        }

        private bool IsDecorator(TypeReference attributeType)
        {
            return this.FindMethod(attributeType, "OnEntry") != null
                && this.FindMethod(attributeType, "OnExit") != null
                && this.FindMethod(attributeType, "OnException", "System.Exception") != null
                && this.FindMethod(attributeType, "Init", "System.Object", "System.Reflection.MethodBase", "System.Object[]") != null;
        }

        private MethodReference FindMethod(TypeReference type, string name, params string[] parameterTypes)
        {
            for (var definition = type.Resolve(); definition != null; definition = definition.BaseType?.Resolve())
            {
                var method = definition.Methods.FirstOrDefault(m => m.Name == name && !m.IsStatic
                    && m.Parameters.Select(p => p.ParameterType.FullName).SequenceEqual(parameterTypes));
                if (method != null)
                {
                    return this.ModuleDefinition.ImportReference(method);
                }
            }
            return null;
        }

        private void Decorate(MethodDefinition method, TypeReference attributeType)
        {
            var body = method.Body;
            body.SimplifyMacros();
            var il = body.GetILProcessor();

            var decorator = new VariableDefinition(this.ModuleDefinition.ImportReference(attributeType));
            var exception = new VariableDefinition(this.exceptionType);
            body.Variables.Add(decorator);
            body.Variables.Add(exception);
            VariableDefinition result = null;
            if (method.ReturnType.MetadataType != MetadataType.Void)
            {
                result = new VariableDefinition(method.ReturnType);
                body.Variables.Add(result);
            }

            var onExit = il.Create(OpCodes.Ldloc, decorator);
            var handler = il.Create(OpCodes.Stloc, exception);
            var end = result == null ? il.Create(OpCodes.Ret) : il.Create(OpCodes.Ldloc, result);

            // Each return goes through OnExit (a return never sits inside a protected block).
            foreach (var ret in body.Instructions.Where(i => i.OpCode == OpCodes.Ret).ToList())
            {
                if (result == null)
                {
                    ret.OpCode = OpCodes.Br;
                    ret.Operand = onExit;
                }
                else
                {
                    ret.OpCode = OpCodes.Stloc;
                    ret.Operand = result;
                    il.InsertAfter(ret, il.Create(OpCodes.Br, onExit));
                }
            }

            var first = body.Instructions.First();
            var ctor = this.ModuleDefinition.ImportReference(attributeType.Resolve().Methods.Single(m => m.IsConstructor && !m.IsStatic && !m.HasParameters));
            var prologue = new List<Instruction>
            {
                il.Create(OpCodes.Newobj, ctor),
                il.Create(OpCodes.Stloc, decorator),
                il.Create(OpCodes.Ldloc, decorator),
            };
            if (method.IsStatic)
            {
                prologue.Add(il.Create(OpCodes.Ldnull));
            }
            else
            {
                prologue.Add(il.Create(OpCodes.Ldarg_0));
                if (method.DeclaringType.IsValueType)
                {
                    prologue.Add(il.Create(OpCodes.Ldobj, method.DeclaringType));
                    prologue.Add(il.Create(OpCodes.Box, method.DeclaringType));
                }
            }
            prologue.Add(il.Create(OpCodes.Ldtoken, method));
            prologue.Add(il.Create(OpCodes.Ldtoken, method.DeclaringType));
            prologue.Add(il.Create(OpCodes.Call, this.getMethodFromHandle));
            prologue.Add(il.Create(OpCodes.Ldc_I4, method.Parameters.Count));
            prologue.Add(il.Create(OpCodes.Newarr, this.TypeSystem.ObjectReference));
            foreach (var parameter in method.Parameters)
            {
                var type = parameter.ParameterType;
                prologue.Add(il.Create(OpCodes.Dup));
                prologue.Add(il.Create(OpCodes.Ldc_I4, parameter.Index));
                prologue.Add(il.Create(OpCodes.Ldarg, parameter));
                if (type is ByReferenceType reference)
                {
                    type = reference.ElementType;
                    prologue.Add(il.Create(OpCodes.Ldobj, type));
                }
                if (type.IsValueType || type.IsGenericParameter)
                {
                    prologue.Add(il.Create(OpCodes.Box, type));
                }
                prologue.Add(il.Create(OpCodes.Stelem_Ref));
            }
            prologue.Add(il.Create(OpCodes.Callvirt, this.FindMethod(attributeType, "Init", "System.Object", "System.Reflection.MethodBase", "System.Object[]")));
            prologue.Add(il.Create(OpCodes.Ldloc, decorator));
            prologue.Add(il.Create(OpCodes.Callvirt, this.FindMethod(attributeType, "OnEntry")));
            foreach (var instruction in prologue)
            {
                il.InsertBefore(first, instruction);
            }

            il.Append(onExit);
            il.Append(il.Create(OpCodes.Callvirt, this.FindMethod(attributeType, "OnExit")));
            il.Append(il.Create(OpCodes.Leave, end));
            il.Append(handler);
            il.Append(il.Create(OpCodes.Ldloc, decorator));
            il.Append(il.Create(OpCodes.Ldloc, exception));
            il.Append(il.Create(OpCodes.Callvirt, this.FindMethod(attributeType, "OnException", "System.Exception")));
            il.Append(il.Create(OpCodes.Rethrow));
            il.Append(end);
            if (result != null)
            {
                il.Append(il.Create(OpCodes.Ret));
            }

            body.ExceptionHandlers.Add(new ExceptionHandler(ExceptionHandlerType.Catch)
            {
                CatchType = this.exceptionType,
                TryStart = first,
                TryEnd = handler,
                HandlerStart = handler,
                HandlerEnd = end,
            });
            body.InitLocals = true;
            body.OptimizeMacros();
        }
    }
}

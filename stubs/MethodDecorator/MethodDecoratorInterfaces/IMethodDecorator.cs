// Stand-in for MethodDecorator.Fody's interfaces (not served). The parts import both namespaces. An
// attribute that implements IMethodDecorator, or that only has its four methods (as
// CommandSecurityAttribute has), is woven into each method it sits on by the MethodDecorator weaver
// (stubs/MethodDecorator/MethodDecorator.Fody): Init and OnEntry before the body, OnExit after it,
// OnException when the body throws.
using System;
using System.Reflection;

namespace MethodDecoratorInterfaces
{
    public interface IMethodDecorator
    {
        void Init(object instance, MethodBase method, object[] args);

        void OnEntry();

        void OnExit();

        void OnException(Exception exception);
    }
}

namespace MethodDecorator.Fody.Interfaces
{
    public interface IMethodDecorator : MethodDecoratorInterfaces.IMethodDecorator
    {
    }
}

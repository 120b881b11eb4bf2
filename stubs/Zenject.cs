// Plain stand-in of Zenject (not served here): [Inject] fields and methods, filled by a DiContainer
// from the instances bound to it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Zenject
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Method)]
    public class InjectAttribute : Attribute
    {
    }

    public class DiContainer
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        private readonly Dictionary<Type, object> instances = new Dictionary<Type, object>();

        public void BindInstance<T>(T instance) => instances[typeof(T)] = instance;

        public void Inject(object injectable)
        {
            Type type = injectable.GetType();
            foreach (FieldInfo field in type.GetFields(Members).Where(f => f.IsDefined(typeof(InjectAttribute))))
            {
                // A type with nothing bound makes the dictionary indexer throw
                // KeyNotFoundException, where Zenject throws its own ZenjectException.
                field.SetValue(injectable, instances[field.FieldType]);
            }
            foreach (MethodInfo method in type.GetMethods(Members).Where(m => m.IsDefined(typeof(InjectAttribute))))
            {
                method.Invoke(injectable, method.GetParameters().Select(p => instances[p.ParameterType]).ToArray());
            }
        }
    }
}

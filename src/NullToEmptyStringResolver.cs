/*
 * Json.NET contract resolver that wraps the value provider of each string-typed property, so a
 * null string is read, and written out, as "".
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System.Reflection;

namespace nordeTia.DynamikLight
{
    /// <summary>
    /// Writes a null string property as "".
    /// </summary>
    public class NullToEmptyStringResolver : DefaultContractResolver
    {
        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            var property = base.CreateProperty(member, memberSerialization);
            // Only properties whose declared type is exactly string are wrapped; all other types
            // keep the default provider.
            if (property.PropertyType == typeof(string))
            {
                property.ValueProvider = new NullToEmptyStringValueProvider(property.ValueProvider);
            }
            return property;
        }

        private class NullToEmptyStringValueProvider : IValueProvider
        {
            private readonly IValueProvider inner;

            public NullToEmptyStringValueProvider(IValueProvider inner)
            {
                this.inner = inner;
            }

            public object GetValue(object target)
            {
                // Only reading is changed; SetValue passes any incoming value, null included,
                // straight to the wrapped provider.
                return inner.GetValue(target) ?? "";
            }

            public void SetValue(object target, object value)
            {
                inner.SetValue(target, value);
            }
        }
    }
}

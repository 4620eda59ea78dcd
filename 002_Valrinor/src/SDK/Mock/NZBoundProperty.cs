using System;
using System.Reflection;
namespace Valrinor.SDK.Mock
{
    public sealed class NZBoundProperty<T, TProperty>
    {
        public NZBoundProperty(PropertyInfo property)
        {
            this.property = property;
        }

        private PropertyInfo property { get; set; }
        private Func<TProperty> generator { get; set; }

        public string uri
        {
            get
            {
                string propertyName = property.Name;

                string cap()
                {
                    if (propertyName.StartsWith("is"))
                    {
                        return propertyName;
                    }
                    return "get" + propertyName.Substring(0, 1).ToUpper() + propertyName.Substring(1);
                }
                return "Valrinor://" + typeof(T).Name + "." + cap();
            }
        }

        public void Should(Func<TProperty> value)
        {
            generator = value;
            Register();
        }

        public void Should(TProperty value)
        {
            generator = () => { return value; };
            Register();
        }

        private void Register()
        {
            // The registered lambda reads generator only when it is invoked, so a later Should
            // call changes the value it returns.
            NZMock.Register(uri, () => generator());
        }
    }
}

/*
 * Turns a lambda such as p => p.Name into an NZBoundProperty for T. It checks that the lambda body
 * is a property access on T or on a base type of T, and throws ArgumentException otherwise.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
namespace Valrinor.SDK.Mock
{
    public sealed class NZMockSelector<T>
    {
        public NZMockSelector()
        {
        }

        //メンバ変数のセレクタ
        public NZBoundProperty<T, TProperty> Property<TProperty>(Expression<Func<T, TProperty>> propertyLambda)
        {
            //Class Type
            Type classType = typeof(T);
            MemberExpression memberExpression;
            PropertyInfo targetPropertyInfo;
            //指定クラスのPropertyかを判定
            memberExpression = propertyLambda.Body as MemberExpression;
            // Null here means the body is not a member access at all, for example a method call or
            // a boxing conversion such as p => (object)p.Id.
            if (memberExpression == null)
            {
                throw new ArgumentException(
                     string.Format("Expression '{0}' refers to a method, not a property.", propertyLambda.ToString()));
            }

            //property判別してくれると信じてキャスト
            targetPropertyInfo = memberExpression.Member as PropertyInfo;

            //expressionからpropertyとれなかったらこける
            if (targetPropertyInfo == null)
            {
                throw new ArgumentException(
                     string.Format("Expression '{0}' refers to a field, not a property.", propertyLambda.ToString()));
            }

            //指定したメンバ変数がクラス下のものかどうかを判定
            //classTypeがtargetPropertyInfo.ReflectedTypeそのものか(typeof(T) == typeof(ref))サブクラス(subclassOF(T) >== typeof(ref))
            if (classType != targetPropertyInfo.ReflectedType && !classType.IsSubclassOf(targetPropertyInfo.ReflectedType))
            {
                // Reached when T is neither the property's reflected type nor a subclass of it.
                throw new ArgumentException(
                    string.Format("Expresion '{0}' refers to a property that is not from type {1}.", propertyLambda.ToString(), classType));
            }

            // The PropertyInfo comes straight from the expression, so its Name is what the bound
            // property's uri is built from.
            return new NZBoundProperty<T, TProperty>(targetPropertyInfo);
        }
    }
}

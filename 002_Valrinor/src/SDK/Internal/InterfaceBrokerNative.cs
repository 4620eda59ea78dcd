/*
 * Serves SDK requests by finding native implementations through reflection. Create runs
 * Initialize, which loads two implementation assemblies, hands shared data and log delegates to
 * the platform, sends the Enable lifecycle event and spawns a persistent GameObject that forwards
 * Update and Disable. AsynchronousRequest answers from a registered mock when one exists;
 * otherwise DispatchedJob reads "Class.method" from the request URI's host, finds a matching type
 * and public method or property ignoring case, binds content to parameters by name and invokes it.
 * Replies reach the callback directly or through an Action built by CreateAction1 or
 * CreateAction2, with values flattened by RefineObject.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using UnityEngine;

using Valrinor.SDK.Mock;
using Valrinor.Base;

namespace Valrinor.SDK.Internal
{
    internal sealed class InterfaceBrokerNative : IRequestable
    {
        static private InterfaceBrokerDummy mockupImpl = new InterfaceBrokerDummy();
        /// <summary>
        /// The assembly properties are static, so all instances share them and each Initialize call
        /// replaces them.
        /// </summary>
        static private System.Reflection.Assembly implAssembly { get; set; }
        static private System.Reflection.Assembly unityAssembly { get; set; }
        static private List<System.Reflection.Assembly> assemblies { get; set; }
        public bool isAsyncSupported { get { return true; } }

        public string protocolVersion { get { return ProtocolVersion.V2; } }

        /// <summary>
        /// Each call runs Initialize again, which resets the shared assemblies, sends another
        /// Enable event and creates another GameObject.
        /// </summary>
        public static InterfaceBrokerNative Create()
        {
            var instance = new InterfaceBrokerNative();
            instance.Initialize();

            return instance;
        }
        void Initialize()
        {
            NZDebug.Verbose("InterfaceBrokerNative::Initialize()");

            implAssembly = Assembly.GetAssembly(typeof(GalraLin.Common.NZDebug));
            unityAssembly = Assembly.GetAssembly(typeof(LorraVio.Tag));

            if (null == implAssembly)
            {
                NZDebug.Error("Failed to load 'GalraLin'");
            }
            else
            {
                NZDebug.Verbose("ImplAssembly : " + implAssembly);
            }

            if (null == unityAssembly)
            {
                NZDebug.Error("Failed to load 'LorraVio'");
            }
            else
            {
                NZDebug.Verbose("UnityAssembly : " + unityAssembly);
            }

            // List order is search order in DispatchedJob: the first assembly holding a matching
            // type and member wins.
            assemblies = new List<Assembly>()
            {
                implAssembly, unityAssembly
            };

            var sharedData = "";

            // A player build reads the JSON as a TextAsset through Resources (path given without
            // extension); the editor reads the project file directly, and a missing asset or file
            // throws here.
            if (!Application.isEditor)
            {
                sharedData = Resources.Load<TextAsset>("Valrinor/ValrinorSharedData").text;
            }
            else
            {
                sharedData = System.IO.File.ReadAllText("Assets/Resources/Valrinor/ValrinorSharedData.json");
            }

            // Shared data and the log delegates are set before the Enable notification below, so
            // anything sent to these delegates while Enable is handled already reaches NZDebug.
            GalraLin.Internal.NZPlatform.SharedData = sharedData;

            // Logging Redirection
            GalraLin.Internal.NZPlatform.LogException = (e) => { NZDebug.Exception(e); };
            // Plain platform output maps to Verbose, so it appears only at verbose level.
            GalraLin.Internal.NZPlatform.LogOutput = (e) => { NZDebug.Verbose(e); };
            GalraLin.Internal.NZPlatform.LogDebug = (e) => { NZDebug.Debug(e); };
            GalraLin.Internal.NZPlatform.LogWarning = (e) => { NZDebug.Warning(e); };
            GalraLin.Internal.NZPlatform.LogError = (e) => { NZDebug.Error(e); };

            GalraLin.Internal.NZLifecycleListener.Notify(GalraLin.Internal.NZLifecycleEvent.Enable);

            // DontDestroyOnLoad keeps the forwarding component alive across scene loads, so
            // lifecycle events keep flowing for the whole session.
            GameObject interfaceobject = new GameObject("ValrinorNative");
            GameObject.DontDestroyOnLoad(interfaceobject);

            interfaceobject.AddComponent<InterfaceBrokerNativeObject>();
        }

        /// <summary>
        /// A mock registered for the exact scheme string skips dispatch: its result goes to
        /// ctx.Produce rather than to callback, and its content must cast to T or this throws
        /// outside the try below.
        /// </summary>
        public void AsynchronousRequest<T>(NZRequestContext<T> ctx, NZRawRequest req, Action<NZRawResult> callback)
        {
            var mock = Valrinor.SDK.Mock.NZMock.GetResult(req.scheme);
            if (null != mock)
            {
                NZDebug.Verbose("MockupResponse : " + ctx.uri);
                ctx.Produce(new NZResult<T>()
                {
                    code = mock.code,
                    description = mock.description,
                    content = (T)mock.content
                });

                return;
            }

            // Any exception from dispatch, including a missing implementation or a malformed host,
            // is logged and turned into a result through CreateFromException, so the callback
            // still fires.
            try
            {
                DispatchedJob(req, callback);
            }
            catch (System.Exception e)
            {
                NZDebug.Exception(e);
                callback(NZRawResult.CreateFromException(e));
            }
        }

        public void DispatchedJob(NZRawRequest req, Action<NZRawResult> callback)
        {
            Uri packet = new Uri(req.scheme);
            string klass = "nz" + packet.Host.Split('.')[0];
            string method = packet.Host.Split('.')[1];

            NZDebug.Verbose("SCHEME  : " + klass + "::" + method);

            foreach (var assembly in assemblies)
            {
                if (null == assemblies)
                    continue;

                // Name comparison ignores case, so "nzauth" matches a class NZAuth; only the first
                // matching type in each assembly is tried.
                var type = assembly.GetTypes().Where(x => string.Compare(x.Name, klass, true) == 0).FirstOrDefault();
                if (null == type)
                {
                    continue;
                }

                // GetMethods returns public methods only and matching is by name alone, so with
                // overloads the first one returned is used whatever its parameters.
                var methodInfo = type.GetMethods().Where(x => string.Compare(x.Name, method, true) == 0).FirstOrDefault();
                if (null != methodInfo)
                {
                    // Slots are indexed by parameter position; a parameter with no matching
                    // content key stays null.
                    var mpObjects = new object[methodInfo.GetParameters().Length];
                    if (null != req.content)
                    {
                        foreach (var param in req.content)
                        {
                            // Content keys are matched to parameter names ignoring case; unknown
                            // keys are logged and dropped.
                            var paramInfo = methodInfo.GetParameters().Where(x => string.Compare(x.Name, param.Key, true) == 0).FirstOrDefault();
                            if (null == paramInfo)
                            {
                                NZDebug.Warning("Missing argument : " + param.Key);
                                continue;
                            }
                            
                            if (true == paramInfo.ParameterType.IsEnum)
                            {
                                NZDebug.Verbose("Convert Enum Parameter / TargetType : " + paramInfo.ParameterType.Name);
                                // A List<string> is joined with commas, which Enum.Parse reads as
                                // an OR of flags: ["A","B"] becomes "A,B" and so A | B. Enum.Parse
                                // throws for a name the enum lacks.
                                if (param.Value is List<string>)
                                {
                                    var list = (List<string>)param.Value;
                                    var target = string.Join(",", list.ToArray());
                                    mpObjects[paramInfo.Position] = Enum.Parse(paramInfo.ParameterType, target);
                                }
                                else
                                {
                                    mpObjects[paramInfo.Position] = Enum.Parse(paramInfo.ParameterType, param.Value.ToString());
                                }
                            }
                            else if (true == paramInfo.ParameterType.IsSubclassOf(typeof(GalraLin.SDK.NZObject<string, object>)))
                            {
                                NZDebug.Verbose("NZObject : " + param.Value.GetType().FullName);
                                Type[] types = { typeof(Dictionary<string, object>) };
                                var constructInfo = paramInfo.ParameterType.GetConstructor(types);
                                var dictInfo = new object[] { param.Value };
                                mpObjects[paramInfo.Position] = constructInfo.Invoke(dictInfo);
                            }
                            else if (true == paramInfo.ParameterType.IsGenericType &&
                                     true == paramInfo.ParameterType.GetGenericArguments()[0].IsSubclassOf(typeof(GalraLin.SDK.NZObject<string, object>)))
                            {
                                NZDebug.Verbose("List<NZObject>");
                                var listObject = Activator.CreateInstance(paramInfo.ParameterType);

                                foreach (var item in (System.Collections.IEnumerable)param.Value)
                                {
                                    NZDebug.Verbose(item.GetType().Name);
                                    NZDebug.Verbose(item.ToString());
                                    NZDebug.Verbose(paramInfo.ParameterType.GetGenericArguments()[0].FullName);
                                    foreach (var o in (Dictionary<string, object>)item)
                                    {
                                        NZDebug.Verbose(o.Key + " : " + o.Value);
                                    }

                                    listObject.GetType().InvokeMember("Add", 
                                        BindingFlags.Instance | BindingFlags.Public | BindingFlags.InvokeMethod, 
                                        Type.DefaultBinder, 
                                        listObject, 
                                        new object[] { Activator.CreateInstance(paramInfo.ParameterType.GetGenericArguments()[0], new object[] { item }) });
                                }

                                mpObjects[paramInfo.Position] = Convert.ChangeType(listObject, paramInfo.ParameterType);
                            }
                            else
                            {
                                // Any other value is passed unchanged and must already fit the
                                // parameter type when the method is invoked.
                                mpObjects[paramInfo.Position] = param.Value;
                            }

                            if (null != param.Value)
                                NZDebug.Verbose(paramInfo.Position + " => " + mpObjects[paramInfo.Position]);
                            else
                                NZDebug.Verbose(paramInfo.Position + " => null");
                        }
                    }

                    // A last parameter named exactly "callback" is the completion delegate and
                    // receives a wrapper that turns the native reply into an NZRawResult.
                    if (methodInfo.GetParameters().Length > 0 &&
                        methodInfo.GetParameters().Last().Name == "callback")
                    {
                        var ac = methodInfo.GetParameters().Last();
                        // Unlike GetResponseKey, the key here falls back to an empty string, not
                        // the method name, which CreateAction2 reads as the value being the whole
                        // content.
                        var responseKey = "";

                        // NOTE : Attribute에 지정되므로, 그대로 사용합니다.
                        var attr = (GalraLin.SDK.ResponseIdAttribute)methodInfo.GetCustomAttributes(typeof(GalraLin.SDK.ResponseIdAttribute), true).FirstOrDefault();
                        if (null != attr)
                        {
                            responseKey = attr.id;
                        }

                        NZDebug.Verbose("ResponseKey : " + responseKey);

                        // 제너릭으로 캐스팅된 래퍼 함수를 인스턴스합니다.
                        var genLen = ac.ParameterType.GetGenericArguments().Length;
                        object actionObject = null;
                        if (genLen == 1)
                        {
                            actionObject = typeof(InterfaceBrokerNative).GetMethod("CreateAction1").MakeGenericMethod(ac.ParameterType.GetGenericArguments()[0])
                                .Invoke(this, new object[] { callback, responseKey });
                        }
                        else if (genLen == 2)
                        {
                            actionObject = typeof(InterfaceBrokerNative).GetMethod("CreateAction2").MakeGenericMethod(ac.ParameterType.GetGenericArguments()[0], ac.ParameterType.GetGenericArguments()[1])
                                .Invoke(this, new object[] { callback, responseKey });
                        }

                        // The wrapper goes in the last slot, replacing anything content bound to
                        // the callback parameter.
                        mpObjects[mpObjects.Length - 1] = actionObject;
                    }
                    
                    // Static methods return right after the call. Completion is reported through
                    // the wrapped callback, or, for a method without one, by its return value.
                    if (methodInfo.IsStatic)
                    {
                        NZDebug.Verbose("StaticMethod");
                        object returned;
                        try
                        {
                            // Invoke wraps the method's own exceptions in
                            // TargetInvocationException; it is rethrown and reaches
                            // AsynchronousRequest's catch.
                            returned = methodInfo.Invoke(null, mpObjects);
                        }
                        catch (System.Exception e)
                        {
                            NZDebug.Error("Exception from GalraLin");
                            throw e;
                        }
                        // Without a callback parameter the return value is the reply, keyed by
                        // GetResponseKey: a method GetLevel returning 3 answers {"GetLevel": 3}
                        // unless a ResponseId attribute names the key; a void method gives null.
                        if (methodInfo.GetParameters().Length == 0 || methodInfo.GetParameters().Last().Name != "callback")
                        {
                            callback(NZRawResult.CreateFromRawData(NZResult.NZResultCode.Success, "",
                                new Dictionary<string, object>() { { GetResponseKey(methodInfo), RefineObject(returned) } }));
                        }
                        return;
                    }
                    else if (methodInfo.DeclaringType.IsSubclassOf(typeof(GalraLin.SDK.NZObject<string, object>)))
                    {
                        NZDebug.Verbose("InstanceMethod");
                        NZDebug.Verbose(NZJson.ObjectToJson(req.content));

                        if (req.content.Keys.Count >= 1)
                        {
                            req.content = (Dictionary<string, object>)req.content[req.content.Keys.First()];
                        }

                        var declClass = methodInfo.DeclaringType.GetConstructor(new Type[] { typeof(Dictionary<string, object>) }).Invoke(new object[] { req.content }); // content
                        if (null == declClass)
                        {
                            NZDebug.Warning("Failed to create instance");
                        }

                        // The return value is not used; the reply comes only through the wrapped
                        // callback.
                        var body = methodInfo.Invoke(declClass, mpObjects);
                        return;
                    }
                    else
                    {
                        // For other declaring types an instance is created and logged but the
                        // method is not invoked here, so the search goes on to the next assembly.
                        var instance = Activator.CreateInstance(methodInfo.DeclaringType); // get instance
                        NZDebug.Verbose(instance.ToString());
                    }
                }
                else
                {
                    // implements NZObject getter / setter
                    var refinedName = method;
                    // With no matching method the name is read as a property accessor: "getLevel"
                    // reads Level, "setLevel" writes Level and "isReady" reads isReady; any other
                    // name, such as "Level", falls to the setter branch.
                    var isGetter = false;
                    if (refinedName.StartsWith("get"))
                    {
                        refinedName = refinedName.Substring("get".Length); // extract field name
                        isGetter = true;
                    }

                    // "is" properties keep their name in the uri ("Auth.isAuthorized") and are read too
                    if (refinedName.StartsWith("is"))
                    {
                        isGetter = true;
                    }

                    if (refinedName.StartsWith("set"))
                    {
                        refinedName = refinedName.Substring("set".Length); // extract field name
                    }

                    // Public static and instance properties are both searched ignoring case, so
                    // "Level" finds a property named level.
                    var propertyInfo = type.GetProperties(BindingFlags.Static | BindingFlags.Instance | BindingFlags.Public).Where(x => string.Compare(x.Name, refinedName, true) == 0).FirstOrDefault();
                    if (null != propertyInfo)
                    {
                        NZDebug.Verbose("RefinedName : " + refinedName + " / isGetter : " + isGetter);

                        if (true == isGetter)
                        {
                            object value = null;
                            // A static property is read directly; an instance one needs the
                            // declaring type to have a constructor accepting the content
                            // dictionary.
                            if (propertyInfo.GetGetMethod().IsStatic)
                            {
                                value = propertyInfo.GetValue(null, null);
                            }
                            else
                            {
                                var instance = Activator.CreateInstance(propertyInfo.DeclaringType, new object[] { req.content });
                                value = propertyInfo.GetValue(instance, null);
                            }

                            value = RefineObject(value);

                            var body = new Dictionary<string, object>();

                            // The reply key is the property's own name or its ResponseId, not the
                            // URI text: reading "Auth.isAuthorized" from a property IsAuthorized
                            // answers {"IsAuthorized": value}.
                            var responseKey = GetResponseKey(propertyInfo);
                            body[responseKey] = value;
                            NZDebug.Verbose("ResponseKey : " + responseKey);

                            var result = NZRawResult.CreateFromRawData(NZResult.NZResultCode.Success, "", body);
                            callback(result);
                        }
                        else
                        {
                            // Only a static setter is written, with the value of the first content
                            // entry whatever its key; empty content makes First throw. Either way
                            // an empty success is sent.
                            if (propertyInfo.GetSetMethod().IsStatic)
                            {
                                propertyInfo.SetValue(null, req.content.First().Value, null);
                            }

                            // NOTE : set에 대한 별도의 Response는 작성하지 않아도 무방합니다.
                            callback(NZRawResult.CreateFromRawData(NZResult.NZResultCode.Success, "", new Dictionary<string, object>()));
                        }
                        
                        // Returning here ends the search; if no property matched, the loop moves
                        // on to the next assembly.
                        return;
                    }
                }
            }

            // Reached when no assembly yields a match; AsynchronousRequest turns this exception
            // into the callback's result.
            throw new NotImplementedException("Implementation Not Found : " + packet);
        }

        /// <summary>
        /// A ResponseId attribute, searched with inheritance, overrides the member name as the
        /// reply key.
        /// </summary>
        string GetResponseKey(MemberInfo member)
        {
            var responseKey = member.Name;

            // NOTE : Attribute에 지정되므로, 그대로 사용합니다.
            var attr = (GalraLin.SDK.ResponseIdAttribute)member.GetCustomAttributes(typeof(GalraLin.SDK.ResponseIdAttribute), true).FirstOrDefault();
            if (null != attr)
            {
                responseKey = attr.id;
            }

            return responseKey;
        }


        /// <summary>
        /// Recursively turns NZObjects and other dictionaries into plain dictionaries, and lists
        /// into arrays (typed when every item is a dictionary), the shapes the handlers cast to.
        /// </summary>
        object RefineObject(object value)
        {
            // An NZObject is unwrapped to its dictionary, whose values RefineResponse refines in
            // turn.
            if (value is GalraLin.SDK.NZObject<string, object>)
            {
                var nzObject = (GalraLin.SDK.NZObject<string, object>)value;
                return RefineResponse((Dictionary<string, object>)nzObject.GetDictionary());
            }
            else if (value is System.Collections.IDictionary)
            {
                var refined = new Dictionary<string, object>();
                foreach (System.Collections.DictionaryEntry entry in (System.Collections.IDictionary)value)
                {
                    refined[entry.Key.ToString()] = RefineObject(entry.Value);
                }
                return refined;
            }
            else if (value is System.Collections.IEnumerable && !(value is string))
            {
                var items = ((System.Collections.IEnumerable)value).Cast<object>().Select(RefineObject).ToArray();
                // The array is typed only when non-empty and every item became a dictionary: two
                // NZObjects give Dictionary<string, object>[], while [dict, 5] or an empty list
                // gives object[].
                if (items.Length > 0 && items.All(x => x is Dictionary<string, object>))
                {
                    return items.Cast<Dictionary<string, object>>().ToArray();
                }
                return items;
            }

            // Scalars and null pass through unchanged.
            return value;
        }

        /// <summary>
        /// The content for an empty response key: the value's own entries, or its properties.
        /// </summary>
        Dictionary<string, object> AsContent(object value)
        {
            var refined = RefineObject(value) as Dictionary<string, object>;
            if (refined != null)
            {
                return refined;
            }
            // A value that does not refine to a dictionary is described by its public properties:
            // an object with Id and Name gives {"Id": ..., "Name": ...}, each value refined.
            return value.GetType().GetProperties().ToDictionary(x => x.Name, x => RefineObject(x.GetValue(value, null)));
        }

        /// <summary>
        /// Copies a dictionary one level deep, refining each value.
        /// </summary>
        Dictionary<string, object> RefineResponse(Dictionary<string, object> value)
        {
            var refinedTarget = new Dictionary<string, object>();
            foreach (var kvp in value)
            {
                refinedTarget[kvp.Key] = RefineObject(kvp.Value);
            }

            return refinedTarget;
        }

        // 1개의 인자를 가지는 callback 처리
        public object CreateAction1<T1>(Action<NZRawResult> callback, string responseKey)
        {
            return new System.Action<T1>(x =>
            {
                try
                {
                    var result = (GalraLin.SDK.NZResult)(object)x;
                    callback(NZRawResult.CreateFromRawData(result.code, result.description, null));
                }
                catch (System.Exception e)
                {
                    NZDebug.Exception(e);
                }
            });
        }
        // 2개의 인자를 가지는 callback 처리
        public object CreateAction2<T1, T2>(Action<NZRawResult> callback, string responseKey)
        {
            return new System.Action<T1, T2>((x, y) =>
            {
                NZRawResult raw;
                try
                {
                    var result = (GalraLin.SDK.NZResult)(object)x;
                    // An empty key ("" or none given) means the value itself is the content.
                    var content = responseKey == "" && y != null && !(y is string) && !y.GetType().IsValueType
                        ? AsContent(y)
                        : new Dictionary<string, object>() { { responseKey, RefineObject(y) }, };
                    raw = NZRawResult.CreateFromRawData(result.code, result.description, content);
                }
                catch (System.Exception e)
                {
                    // A reply that cannot be read still completes the request.
                    NZDebug.Exception(e);
                    raw = NZRawResult.CreateFromException(e);
                }
                callback(raw);
            });
        }

        /// <summary>
        /// Only the asynchronous path is served, matching isAsyncSupported; this always throws.
        /// </summary>
        public NZRawResult SynchronousRequest<T>(NZRequestContext<T> ctx, NZRawRequest req)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Only three notification URIs are recognised, compared exactly; any other URI is just
        /// logged and registers no listener. Each listener turns the native arguments into a
        /// success result.
        /// </summary>
        public void RegisterNotiHandler(string uri, Action<NZRawResult> callback)
        {
            NZDebug.Verbose("RegisterNotiHandler : " + uri);
            if (uri == "Noti://Session.notifyOnlinePushMessage")
            {
                GalraLin.SDK.NZSession.RegisterOnlinePushListener(
                    (msg) => callback(NZRawResult.CreateFromRawData(NZResult.NZResultCode.Success, "",
                        new Dictionary<string, object>() { { "message", msg } }))
                );
            }
            else if (uri == "Noti://GameServer.notifyGameServerMessage")
            {
                GalraLin.SDK.NZGameServer.RegisterGameServerMessageListener(
                    (_uri, msg) => callback(NZRawResult.CreateFromRawData(NZResult.NZResultCode.Success, "",
                        new Dictionary<string, object>() { { "uri", _uri }, { "message", msg } }))
                );
            }
            else if (uri == "Noti://GameServer.notifyConnectionState")
            {
                // The state goes out as its enum name string and the result as its underlying
                // dictionary.
                GalraLin.SDK.NZGameServer.RegisterGameServerConnectionListener(
                    (state, result) => callback(NZRawResult.CreateFromRawData(NZResult.NZResultCode.Success, "",
                        new Dictionary<string, object>() { { "connectionState", state.ToString() }, { "connectionResult", (Dictionary<string, object>)result.GetDictionary() } }))
                );
            }
        }

        public void UnregisterNotiHandler(string uri)
        {
            // Only logs; listeners registered above stay attached.
            NZDebug.Verbose("UnregisterNotiHandler : " + uri);
        }

        /// <summary>
        /// Forwards Unity's per-frame Update and the component's OnDisable to the native lifecycle
        /// listener.
        /// </summary>
        private class InterfaceBrokerNativeObject : MonoBehaviour
        {
            private void OnDisable()
            {
                GalraLin.Internal.NZLifecycleListener.Notify(GalraLin.Internal.NZLifecycleEvent.Disable);
            }

            private void Update()
            {
                GalraLin.Internal.NZLifecycleListener.Notify(GalraLin.Internal.NZLifecycleEvent.Update);
            }
        }
    }
}

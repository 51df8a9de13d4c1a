/*
 * Converts objects to and from byte arrays with BinaryFormatter. Reading installs a binder that
 * checks each type the stream names, so any type outside the allowed set aborts deserialization
 * with SerializationException.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Xml.Serialization;
using System.Xml.Schema;


namespace ZalsaNex
{
    public class SerializeMessage<T>
    {
        public static Byte[]
        Object2ByteArray(T o)
        {
            MemoryStream ms = new MemoryStream();
            BinaryFormatter bf = new BinaryFormatter();
            bf.Serialize(ms, o);
            return ms.ToArray();
        }

        /// <summary>
        /// The cast throws InvalidCastException when the root object is of an allowed type but is
        /// not a T.
        /// </summary>
        public static T
        ByteArray2Object(Byte[] b)
        {
            MemoryStream ms = new MemoryStream(b);
            BinaryFormatter bf = new BinaryFormatter();
            bf.Binder = new MessageTypeBinder();
            ms.Position = 0;
            return (T)bf.Deserialize(ms);
        }

        // only lets message types and simple values through when reading a transport stream
        private sealed class MessageTypeBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                // Passing false for throwOnError makes an unresolvable name come back as null, so
                // it fails the same way as a disallowed type.
                Type type = Type.GetType(typeName + ", " + assemblyName, false);

                if (type == null || !IsAllowed(type))
                {
                    throw new SerializationException("Type not allowed in message: " + typeName);
                }

                return type;
            }

            private static bool IsAllowed(Type type)
            {
                // Arrays are judged by their element type, recursively: int[][] unwraps twice to
                // int.
                if (type.IsArray)
                {
                    return IsAllowed(type.GetElementType());
                }

                // Every generic argument must pass and the definition must be Nullable<>, List<>
                // or from this assembly: List<string> passes, Dictionary<string, int> fails.
                if (type.IsGenericType)
                {
                    foreach (Type arg in type.GetGenericArguments())
                    {
                        if (!IsAllowed(arg))
                        {
                            return false;
                        }
                    }

                    Type definition = type.GetGenericTypeDefinition();
                    return definition == typeof(Nullable<>) || definition == typeof(System.Collections.Generic.List<>) || definition.Assembly == typeof(SerializeMessage<T>).Assembly;
                }

                if (type.Assembly == typeof(SerializeMessage<T>).Assembly)
                {
                    return true;
                }

                // Outside this assembly only these types pass; an enum from another assembly is
                // not primitive and fails.
                return type.IsPrimitive
                    || type == typeof(string)
                    || type == typeof(decimal)
                    || type == typeof(DateTime)
                    || type == typeof(TimeSpan)
                    || type == typeof(Guid);
            }
        }

    }
}

/*
 * Converts objects to and from nested string-keyed dictionaries by reflecting over their public
 * fields; this is the payload format for socket messages. encode walks an object and emits one key
 * per field, recursing into nested objects, object arrays and List<T> fields. Decode reverses
 * this: it fills an existing instance and creates nested ones through their parameterless
 * constructors. Both use Extension.IsGenericList to pick the list branch, so a field's declared
 * type decides how it is handled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using System.Linq;

namespace LanleFen
{
	public class DictionaryUtils
	{
		public DictionaryUtils ()
		{
		}

		/// <summary>
		/// Fills ret in place and returns that same instance. Only fields with a matching key are
		/// written, so absent keys leave earlier values untouched. Nested object, array-element and
		/// list-element types need a public parameterless constructor for Activator.CreateInstance.
		/// </summary>
		public static object Decode (object ret, Dictionary<string, object> dictionary)
		{
			Type type = ret.GetType ();

			FieldInfo[] fieldInfos = type.GetFields ();

			if (fieldInfos != null) {
				foreach (FieldInfo fieldInfo in fieldInfos) {
					string name = fieldInfo.Name;
					Type fieldType = fieldInfo.FieldType;

					if (dictionary.ContainsKey (name)) {
						if (fieldType.IsPrimitive || fieldType.Equals (typeof(string))) {
							// ChangeType adapts the stored value to the field type; for example, a
							// long 7 becomes an int 7 for an int field.
							fieldInfo.SetValue (ret, Convert.ChangeType (dictionary [name], fieldType));
						} else if(fieldType.IsArray) {
							Type elementType = fieldType.GetElementType ();

							if (elementType.IsPrimitive || elementType.Equals (typeof(string))) {
								// Primitive and string arrays are assigned without conversion, so
								// the stored value must already have the field's array type.
								fieldInfo.SetValue (ret, dictionary [name]);
							} else {
								// Object arrays are expected as an array of dictionaries, the
								// shape encode produces; each one is decoded into a fresh element.
								Dictionary<string, object>[] dictionaryArray = (Dictionary<string, object>[])dictionary [name];
								
								Array array = Array.CreateInstance (elementType, dictionaryArray.Length);
								
								for (int i = 0; i < dictionaryArray.Length; i++) {
									object obj = Activator.CreateInstance (elementType);
									
									Decode(obj, dictionaryArray[i]);

									array.SetValue(obj, i);
								}

								fieldInfo.SetValue (ret, array);
							}
						} else if (fieldType.IsGenericList()) {
							Type generictype = fieldType.GetGenericArguments ().Single ();
							IList ilist = (IList)Activator.CreateInstance (fieldType);

							if (generictype.IsPrimitive || generictype.Equals (typeof(string))) {
								IList list = (IList)dictionary [name];
								for(int i=0; i<list.Count; i++) {
									// Unlike the array branch, each list item is converted to the
									// element type one by one.
									ilist.Add(Convert.ChangeType(list[i], generictype));
								}
							} else {
								IList list = (IList)dictionary [name];

								for (int i = 0; i < list.Count; i++) {
									object obj = Activator.CreateInstance (generictype);
									
									Decode (obj, (Dictionary<string, object>)list [i]);
									
									ilist.Add (obj);
								}
							}
							
							fieldInfo.SetValue (ret, ilist);
						} else {
							// Any other field is treated as a nested object and is replaced by a
							// new instance decoded from its own dictionary.
							Dictionary<string, object> innerDictionary = (Dictionary<string, object>)dictionary [name];

							fieldInfo.SetValue(ret, Decode(Activator.CreateInstance(fieldType), innerDictionary));
						}
					}
				}
			}

			return ret;
		}

		/// <summary>
		/// Returns null for null input. Null arrays, lists and nested objects get no key at all,
		/// while a null string is stored as null.
		/// </summary>
		public static Dictionary<string, object> encode (object obj)
		{
			if(obj == null)
			{
				return null;
			}

			Dictionary<string, object> dictionary = new Dictionary<string, object>(); 

			Type type = obj.GetType();

			FieldInfo[] fieldInfos = type.GetFields();

			if (fieldInfos != null) {
				foreach (FieldInfo fieldInfo in fieldInfos) {		
					string name = fieldInfo.Name;
					Type fieldType = fieldInfo.FieldType;

					if (fieldType.IsPrimitive || fieldType.IsEnum || fieldType.Equals(typeof(string))) {
						dictionary.Add(name, fieldInfo.GetValue(obj));
					} else if(fieldType.IsArray) {
						Array array = (Array)fieldInfo.GetValue(obj);

						if(array != null) {
							Type elementType = fieldType.GetElementType();

							if (elementType.IsPrimitive || elementType.Equals(typeof(string))) {
								dictionary.Add (name, array);
							} else {
								Dictionary<string, object>[] dicts = new Dictionary<string, object>[array.Length];

								for (int i = 0; i < array.Length; i++) {
									// A null element yields a null entry, since encode returns
									// null for it.
									dicts[i] = encode(array.GetValue(i));
								}

								dictionary.Add(name, dicts);
							}
						}
					} else if (fieldType.IsGenericList()) {
						Type genericType = fieldType.GetGenericArguments().Single();
						IList list = (IList)fieldInfo.GetValue(obj);

						if(list != null) {
							if (genericType.IsPrimitive || genericType.Equals(typeof(string))) {
								dictionary.Add (name, list);
							} else {
								List<Dictionary<string, object>> result = new List<Dictionary<string, object>>();

								for (int i = 0; i < list.Count; i++) {
									result.Add(encode (list[i]));
								}

								dictionary.Add (name, result);
							}
						}
					} else {
						object innerObj = fieldInfo.GetValue(obj);

						if(innerObj != null) {
							dictionary.Add(name, encode (innerObj));
						}
					}
				}
			}
			
			
			return dictionary;
		}
	}
}

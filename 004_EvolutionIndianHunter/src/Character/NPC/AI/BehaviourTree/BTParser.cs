/*
 * Builds a behaviour tree from XML. Each element name is looked up among registered types and an
 * instance is constructed. Its child elements become child nodes, and its attributes are written
 * to matching properties through converters, enum parsing, the static parse handlers or references
 * from UIContext. References not yet in UIContext are queued and retried once after the whole tree
 * is built. Types must be registered with RegisterType before LoadXml or ParseXml, since an
 * unknown element name produces no node and its subtree is skipped.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using Lanvovio.Mobile.UI.Converter;
using Lanvovio.Mobile;
using System.Xml.XPath;
using System.Xml;
using System.Reflection;
using Evolution.IndianHunter.Character.NPC.AI.BehaviourTree;

namespace Evolution.IndianHunter.Character.NPC.AI.BehaviourTree
{
	class BTParser
	{
		/// <summary>
		/// Loads a TextAsset from Resources under BehaviourTrees/, e.g. resource "A" reads
		/// "BehaviourTrees/A"; if no TextAsset is found, asset is null and reading its bytes
		/// throws.
		/// </summary>
		public Node LoadXml(string resource, NpcCharacter character)
		{
			var x = Resources.Load($"BehaviourTrees/{resource}");
			XPathDocument document;

			var asset = (x as TextAsset) ;

			// DTDs are ignored and no resolver is set, so the reader fetches no external entities
			// or documents.
			var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
			using (var memory = new MemoryStream(asset.bytes))
			using (var reader = XmlReader.Create(memory, settings))
			{
				document = new XPathDocument(reader);
			}

			return ParseXml(document, character);
		}

		public Node ParseXml(XPathDocument document, NpcCharacter character)
		{
			// Moves to the document element, the single top-level element, which ProcessChildren
			// then treats as the only child of the wrapper node.
			var root = document.CreateNavigator();
			root.MoveToRoot();
			root.MoveToFirstChild();
			
			// A throwaway wrapper collects the top-level node, so the root goes through the same
			// child-adding path as every other node; its first child is what gets returned.
			Node tree = new Node();
			tree.Character = character;
			ProcessChildren(root, tree, character);

			// Deferred references are resolved only now, when every node exists; values still
			// missing from UIContext are dropped, and setter failures are only written to the
			// console.
			while (this._WaitingQueue.Count > 0)
			{
				var pending = _WaitingQueue.Dequeue();
				try
				{
					if (Lanvovio.Mobile.UIContext.Instance.Contains(pending.AttributeValue)) 
							pending.Property.SetValue(pending.Target, Lanvovio.Mobile.UIContext.Instance[pending.AttributeValue], null);
				}
				catch (Exception ex)
				{
					Console.WriteLine(ex);
				}
			}




			// If the document element is not a registered name, nothing was added and this index
			// throws.
			return tree.children[0];
		}

		/// <summary>
		/// True for any non-empty string; null throws on Length.
		/// </summary>
		internal static bool IsValidIdentifier(string BehaviourTreeIdentifier)
		{
			return BehaviourTreeIdentifier.Length > 0;
		}

		/// <summary>
		/// A null result from ProcessChild (an unregistered name) is skipped, and a null parent (a
		/// target that is not a Node) keeps children from being attached.
		/// </summary>
		private void ProcessChildren(XPathNavigator node, Node parent, NpcCharacter character)
		{
			foreach (var child in node.SelectChildren(XPathNodeType.Element))
			{
				var target = this.ProcessChild((XPathNavigator)child, parent, character);
				if (target != null && parent != null)
				{
					target.Character = character;
					Debug.Log("Added Child");
					parent.AddChild(target);

				}
			}
		}

		private Node ProcessChild(XPathNavigator child, Node parent, NpcCharacter character)
		{
			var name = child.Name;
			Type type;
			object target = null;

			if (_Types.TryGetValue(name, out type))
			{
				// Prefers a ctor(string), which receives the name attribute or null when it is
				// absent, else a parameterless one; with neither, parsing fails with
				// CoreException.
				var constructor = type.GetConstructor(new Type[] { typeof(string) });
				if (constructor == null)
					constructor = type.GetConstructor(new Type[] { });

				if (constructor == null)
				{
					throw new CoreException(string.Format("Missing default component-constructor ( ctor(String) ) on type \"{0}\"",
																								type));
				}

				string id = null;
				var child_id = child.SelectSingleNode("./@name");
				if (child_id != null) id = child_id.Value;

				if (constructor.GetParameters().Length == 0) target = constructor.Invoke(new object[] { });
				else target = constructor.Invoke(new string[] { id });

				// The clone lets the recursion walk child elements without moving child, which is
				// moved across its attributes next.
				var subtree = child.Clone();
				ProcessChildren(subtree, target as Node, character);

				if (child.MoveToFirstAttribute())
				{
					do
					{
						var _name = child.Name;
						// continue in a do-while still runs the MoveToNextAttribute test, so the
						// name attribute, already used by the constructor, is skipped without
						// ending the loop.
						if (_name == "name") continue;

						var property = type.GetProperty(_name);
						// Falls back to an upper-cased first letter, e.g. attribute failCount sets
						// property FailCount.
						if (property == null) property = type.GetProperty(char.ToUpper(_name[0]) + _name.Substring(1));
						if (property != null)
						{
							// Precedence: a converter attribute on the property, then enums
							// (case-insensitive, failures logged and skipped), then a parse
							// handler for the property type, then IComponent references;
							// properties of any other type are left unchanged.
							var converters = (XmlTypeConverterAttribute[])property.GetCustomAttributes(typeof(XmlTypeConverterAttribute), true);
							if (converters.Length > 0)
							{
								property.SetValue(target, converters[0].CreateConverter().ConvertTo(child.Value, null), null);
							}
							else if (property.PropertyType.IsEnum)
							{
								try
								{
									property.SetValue(target, Enum.Parse(property.PropertyType, child.Value, true), null);
								}
								catch (Exception)
								{
									Debug.Log("Cannot parse enum value '" + child.Value + "' for property '" + property.DeclaringType.Name + "." + property.Name + "'");
								}
							}
							else if (ParseHandlers.TryGetValue(property.PropertyType, out var handler))
							{
								handler(child.Value, target, property);
							}
							else if (typeof(IComponent).IsAssignableFrom(property.PropertyType))
							{
								if (Lanvovio.Mobile.UIContext.Instance.Contains(child.Value))
								{
									try
									{
										property.SetValue(target, Lanvovio.Mobile.UIContext.Instance[child.Value], null);
									}
									catch (Exception ex)
									{
										Debug.LogError(ex);
									}
								}
								else
								{
									// Not yet registered in UIContext, so the assignment is
									// retried after the whole tree is parsed.
									_WaitingQueue.Enqueue(new PendingReference { AttributeValue = child.Value, Property = property, Target = target });
								}
							}
						}
					} while (child.MoveToNextAttribute());
				}
			}

			// Throws InvalidCastException if the registered type is not a Node.
			return (Node)target;
		}

		internal static Node ParseTree(string BehaviourTreeIdentifier, NpcCharacter character)
		{
			return null;
		}

		/// <summary>
		/// Registers the type under its full name plus each alias; a repeated alias, including one
		/// equal to the full name, throws CoreException, while a repeated full name makes
		/// Dictionary.Add throw.
		/// </summary>
		public void RegisterType<T>(params string[] names)
		{
			var type = typeof(T);
			this._Types.Add(type.FullName, type);
			foreach (var name in names)
			{
				if (_Types.ContainsKey(name)) { throw new CoreException(string.Format("Duplicated name \"{0}\" of type {1}", name, type)); }
				_Types.Add(name, type);
			}
		}

		internal static bool IsValidTree(string BehaviourTreeIdentifier)
		{
			return BehaviourTreeIdentifier.Length > 0;
		}

		/// <summary>
		/// Contains all available types which can be created by the parser
		/// </summary>
		private Dictionary<string, Type> _Types = new Dictionary<string, Type>();

		#region Value handling

		/// <summary>
		/// One deferred IComponent assignment: the property to set, the object it belongs to, and
		/// the UIContext key.
		/// </summary>
		private class PendingReference
		{
			public PropertyInfo Property;
			public string AttributeValue;
			public object Target;
		}

		/// <summary>
		/// Filled by ProcessChild and fully drained at the end of each ParseXml.
		/// </summary>
		private Queue<PendingReference> _WaitingQueue = new Queue<PendingReference>();

		private delegate void ParseValueHandler(string value, object instance, PropertyInfo property);

		private static Dictionary<Type, ParseValueHandler> ParseHandlers;

		/// <summary>
		/// Every handler leaves the property unchanged when the text does not parse; the integer
		/// parsers use the current culture.
		/// </summary>
		static BTParser()
		{
			var handlers = new Dictionary<Type, ParseValueHandler>
			{
				{
					typeof(String), delegate(string v, object i, PropertyInfo p)
					{
					// Strings are assigned as they are, including empty values.
					p.SetValue(i, v, null);
					}
				},
				{
					typeof(Int32), delegate(string v, object i, PropertyInfo p)
					{
						int value;
						if (int.TryParse(v, out value))
						{
							p.SetValue(i, value, null);
						}
					}
				},
				{
					typeof(Int16), delegate(string v, object i, PropertyInfo p)
					{
						short value;
						if (Int16.TryParse(v, out value))
						{
							p.SetValue(i, value, null);
						}
					}
				},
				{
					typeof(Int64), delegate(string v, object i, PropertyInfo p)
					{
						Int64 value;
						if (Int64.TryParse(v, out value))
						{
							p.SetValue(i, value, null);
						}
					}
				},
				{
					typeof(UInt32), delegate(string v, object i, PropertyInfo p)
					{
						UInt32 value;
						if (UInt32.TryParse(v, out value))
						{
							p.SetValue(i, value, null);
						}
					}
				},
				{
					typeof(UInt16), delegate(string v, object i, PropertyInfo p)
					{
						UInt16 value;
						if (UInt16.TryParse(v, out value))
						{
							p.SetValue(i, value, null);
						}
					}
				},
				{
					typeof(UInt64), delegate(string v, object i, PropertyInfo p)
					{
						UInt64 value;
						if (UInt64.TryParse(v, out value))
						{
							p.SetValue(i, value, null);
						}
					}
				},
				{
					typeof(Single), delegate(string v, object i, PropertyInfo p)
					{
						// Parses with the invariant culture, so "0.5" reads the same on every device.
						float value;
						if (float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value))
						{
							p.SetValue(i, value, null);
						}
					}
				},
				{
					typeof(Double), delegate(string v, object i, PropertyInfo p)
					{
						double value;
						if (double.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value))
						{
							p.SetValue(i, value, null);
						}
					}
				},
				{
					typeof(Boolean), delegate(string v, object i, PropertyInfo p)
					{
						bool value;
						// bool.TryParse accepts true or false in any letter case.
						if (bool.TryParse(v, out value))
						{
							p.SetValue(i, value, null);
						}
					}
				}
			};

			ParseHandlers = handlers;
		}
		#endregion
	}
}

/*
 * Builds UI trees from XML. Element names are looked up among the types registered with
 * RegisterType. Each match is constructed, its child elements are built recursively, it is
 * attached to its parent, and then its attributes are written to matching properties. Component
 * references are resolved by name through UIContext, and any not yet known are queued and retried
 * after the whole document is walked. Types must be registered before loading.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Lanvovio.Mobile.UI.Converter;
using System.Xml.XPath;
using System.Xml;
using System.IO;
using System.Globalization;
using UnityEngine;

namespace Lanvovio.Mobile.UI {
	public class UIXmlParser
	{
		private delegate void ParseValueHandler(string value, object instance, PropertyInfo property);
		/// <summary>
		/// Maps a property type to a parser for that primitive; a value that fails to parse leaves
		/// the property unchanged instead of throwing.
		/// </summary>
		private static Dictionary<Type, ParseValueHandler> ParseHandlers;
		static UIXmlParser() {
			ParseHandlers = new Dictionary<Type, ParseValueHandler>();
			ParseHandlers.Add(typeof(string), (v, i, p) => { p.SetValue(i, v, null); });
			ParseHandlers.Add(typeof(int), (v, i, p) => {
				int o;
				if (Int32.TryParse(v, out o)) {
					p.SetValue(i, o, null);
				}
			});
			ParseHandlers.Add(typeof(short), (v, i, p) => {
				short o;
				if (Int16.TryParse(v, out o)) {
					p.SetValue(i, o, null);
				}
			});
			ParseHandlers.Add(typeof(long), (v, i, p) => {
				long o;
				if (Int64.TryParse(v, out o)) {
					p.SetValue(i, o, null);
				}
			});
			ParseHandlers.Add(typeof(uint), (v, i, p) => {
				uint o;
				if (UInt32.TryParse(v, out o)) {
					p.SetValue(i, o, null);
				}
			});
			ParseHandlers.Add(typeof(ushort), (v, i, p) => {
				ushort o;
				if (UInt16.TryParse(v, out o)) {
					p.SetValue(i, o, null);
				}
			});
			ParseHandlers.Add(typeof(ulong), (v, i, p) => {
				ulong o;
				if (UInt64.TryParse(v, out o)) {
					p.SetValue(i, o, null);
				}
			});
			ParseHandlers.Add(typeof(float), (v, i, p) => {
				float o;
				// The invariant culture makes '0.5' parse the same way whatever the device locale.
				if (Single.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out o)) {
					p.SetValue(i, o, null);
				}
			});
			ParseHandlers.Add(typeof(double), (v, i, p) => {
				double o;
				if (Double.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out o)) {
					p.SetValue(i, o, null);
				}
			});
			ParseHandlers.Add(typeof(bool), (v, i, p) => {
				bool o;
				if (bool.TryParse(v, out o)) {
					p.SetValue(i, o, null);
				}
			});
		}
		private static XmlReaderSettings CreateReaderSettings() {
			XmlReaderSettings settings = new XmlReaderSettings();
			// Without a resolver, the reader does not fetch external entities or DTDs that the
			// document points to.
			settings.XmlResolver = null;
			return settings;
		}
		public void LoadXml(Stream stream, IContainer parent) {
			XPathDocument doc;
			using (XmlReader reader = XmlReader.Create(stream, CreateReaderSettings()))
				doc = new XPathDocument(reader);
			ParseXml(doc, parent);
		}
		/// <summary>
		/// The string is passed to XmlReader.Create as a URI, such as a file path, not as XML text.
		/// </summary>
		public void LoadXml(string resource, IContainer parent) {
			XPathDocument doc;
			using (XmlReader reader = XmlReader.Create(resource, CreateReaderSettings()))
				doc = new XPathDocument(reader);
			ParseXml(doc, parent);
		}

		private Dictionary<string, Type> _Types = new Dictionary<string, Type>();
		private class PendingReference {
			public PropertyInfo Property;
			public string AttributeValue;
			public object Target;
		}
		/// <summary>
		/// Filled by ProcessChild and drained at the end of ParseXml.
		/// </summary>
		private Queue<PendingReference> _WaitingQueue = new Queue<PendingReference>();
		public void ParseXml(XPathDocument document, IContainer parent)
		{
			var rootNav = document.CreateNavigator();

			rootNav.MoveToRoot();
			// Only the children of the document element are processed; its own attributes are not
			// read.
			rootNav.MoveToFirstChild();//go into ui
			ProcessChildren(rootNav, parent);
			while (_WaitingQueue.Count > 0) {
				PendingReference reference = _WaitingQueue.Dequeue();
				try {
					// A name that is still unknown after the whole document is skipped without
					// notice; a failing assignment is only printed.
					if (UIContext.Instance.Contains(reference.AttributeValue))
						reference.Property.SetValue(reference.Target, UIContext.Instance[reference.AttributeValue], null);
				} catch (Exception exc) {
					Console.WriteLine(exc);
				}
			}
		}

		private void ProcessChildren(XPathNavigator node, IContainer parent) {
			foreach (XPathNavigator child in node.SelectChildren(XPathNodeType.Element)) {
				object instance = ProcessChild(child, parent);
				// ProcessChild has already added the child; this call is refused by HasChild
				// (behaviours by AcceptsChild) and only returns false.
				if (instance != null && parent != null) {
					parent.AddChild(instance);
				}
			}
		}

		private object ProcessChild(XPathNavigator child, IContainer parent) {
			string name = child.Name;

			Type cmptype;
			object instance = null;
			// An unregistered element yields null, so it and its whole subtree are skipped.
			if (_Types.TryGetValue(name, out cmptype)) {
				// A ctor(string) is preferred and receives the name attribute, or null when there
				// is none; a parameterless constructor is the fallback.
				var constructor = cmptype.GetConstructor(new[] { typeof(string) });
				if (constructor == null)//No simple constructor, try default constructor
					constructor = cmptype.GetConstructor(new Type[0]);
				if (constructor == null) {
					throw new CoreException(String.Format("Missing default component-constructor ( ctor(String) ) on type \"{0}\"", cmptype));
				}
				string cmpname = null;
				var attrName = child.SelectSingleNode("./@name");
				if (attrName != null)
					cmpname = attrName.Value;
				if (constructor.GetParameters().Length == 0)
					instance = constructor.Invoke(new object[] { });
				else
					instance = constructor.Invoke(new[] { (object)cmpname });
				// The recursion gets a copy of the navigator, so child stays on this element for
				// the attribute pass below. As a result, children get their properties before
				// their parent does.
				var NavClone = child.Clone();
				ProcessChildren(NavClone, instance as IContainer);
				// A behaviour is handed to the parent as a behaviour when the parent is an
				// IBehaviourContainer. Any other instance is added as a child before its own
				// attributes are set.
				if (instance is BehaviourBase) {
					var cont = parent as IBehaviourContainer;
					var behaviour = instance as BehaviourBase;
					if (cont != null && behaviour != null) {
						cont.AddBehaviour(behaviour);
					}
				} else if (parent != null) {
					parent.AddChild(instance);
				}
				if (child.MoveToFirstAttribute()) {
					do {
						string propertyname = child.Name;
						if (propertyname == "name") continue;
						PropertyInfo properInfo = cmptype.GetProperty(propertyname);
						if (properInfo == null)
							properInfo = cmptype.GetProperty(char.ToUpper(propertyname[0]) + propertyname.Substring(1));

						if (properInfo != null) {
							var converters = properInfo.GetCustomAttributes(typeof(XmlTypeConverterAttribute), true) as XmlTypeConverterAttribute[];
							// The precedence is: a converter attribute, then enum parsing
							// (case-insensitive), then the primitive handlers, then component
							// references. A property of any other type is left untouched.
							if (converters.Length > 0) {
								properInfo.SetValue(instance, converters[0].CreateConverter().ConvertTo(child.Value, null), null);
							} else if (properInfo.PropertyType.IsEnum) {
								try {
									properInfo.SetValue(instance, Enum.Parse(properInfo.PropertyType, child.Value, true), null);
								} catch (Exception) {
									Debug.Log("Cannot parse enum value '" + child.Value + "' for property '" + properInfo.DeclaringType.Name + "." + properInfo.Name + "'");
								}
							} else if (ParseHandlers.TryGetValue(properInfo.PropertyType, out var handler)) {
								handler(child.Value, instance, properInfo);
							} else if (typeof(IComponent).IsAssignableFrom(properInfo.PropertyType)) {
								if (UIContext.Instance.Contains(child.Value)) {
									try {
										properInfo.SetValue(instance, UIContext.Instance[child.Value], null);
									} catch (Exception exc) {
										Debug.LogError(exc);
									}
								} else {
									// Deferred so that a reference to an element appearing later
									// in the document can still be resolved in ParseXml.
									_WaitingQueue.Enqueue(new PendingReference() { AttributeValue = child.Value, Property = properInfo, Target = instance });
								}
							}
						}
					} while (child.MoveToNextAttribute());
				}
			}

			return instance;
		}

		public void RegisterType<T>(params string[] names) {
			Type type = typeof(T);
			// Registering the same type twice fails here with the dictionary's ArgumentException,
			// because the full name is added unchecked. Aliases are checked and raise a
			// CoreException on a clash.
			_Types.Add(type.FullName, type);
			foreach (string name in names) {
				if (_Types.ContainsKey(name)) {
					throw new CoreException(String.Format("Duplicated name \"{0}\" of type {1}", name, type));
				}
				_Types.Add(name, type);
			}
		}

	}
}

/*
 * Presents an object's public fields through IDictionary: keys are field names, and values are
 * read by reflection when each member is called. Count, Keys, Values and the indexer getter each
 * call GetType().GetFields() again, so the runtime type's public fields, including a subclass's,
 * are what the dictionary shows. Enumeration goes through PropertyEnumerator, which copies every
 * name and value once when GetEnumerator is called, so field changes made later do not reach an
 * enumeration already under way.
 */
using System;
using System.Collections;

namespace GalraLin.Common
{
	internal class NZObjectDictionary : IDictionary
	{
		System.Collections.IEnumerator IEnumerable.GetEnumerator ()
		{
			return GetEnumerator();
		}

		public void Clear ()
		{
		}
		
		public void Add ( object key, object value )
		{
		}
		
		public bool Contains ( object key )
		{
			return false;
		}
		
		public void Remove ( object key )
		{
		}
		
		public bool IsReadOnly
		{
			get { return false; }
		}
		
		public bool IsFixedSize
		{
			get { return false; }
		}
		
		public object this[object key]
		{
			// The key must be a string naming a public field. Any other key type fails the cast,
			// and an unknown name makes GetField return null, so GetValue throws.
			get { return this.GetType().GetField((string)key).GetValue(this); }
			set { }
		}
		
		public ICollection Keys
		{
			get
			{
				System.Collections.Generic.List<string>	keys = new System.Collections.Generic.List<string>();
				
				foreach (System.Reflection.FieldInfo info in this.GetType().GetFields()) {
					keys.Add (info.Name);
				}
				return keys;
			}
		}
		
		public ICollection Values
		{
			get
			{
				System.Collections.Generic.List<object> values = new System.Collections.Generic.List<object>();
				
				foreach (System.Reflection.FieldInfo info in this.GetType().GetFields()) {
					values.Add (info.GetValue(this));
				}
				return values;
			}
		}
		
		public bool IsSynchronized
		{
			get { return false; }
		}
		
		public object SyncRoot
		{
			get { throw new NotImplementedException (); }
		}
		
		public int Count
		{
			// Counts public fields, so it matches the number of entries the enumerator yields.
			get { return this.GetType().GetFields().Length; }
		}
		
		public void CopyTo( Array array, int index )
		{
			throw new NotImplementedException ();
		}   
		
		public IDictionaryEnumerator GetEnumerator ()
		{	   
			return new PropertyEnumerator (this);
		}
		
		private class PropertyEnumerator : IDictionaryEnumerator
		{
			DictionaryEntry[]		items;
			/// <summary>
			/// Starts before the first entry, so MoveNext moves to index 0 before any read.
			/// </summary>
			int						position = -1;
			
			public PropertyEnumerator ( object obj )
			{				
				System.Reflection.FieldInfo[] fields = obj.GetType().GetFields();
				
				int count = fields.Length;
				items = new DictionaryEntry[count];
				
				for (int i=0; i < count; i++)
				{
					items[i] = new DictionaryEntry (fields[i].Name, fields[i].GetValue(obj));
				}
			}
			
			object IEnumerator.Current
			{
				get { return Current; }
			}
			
			public DictionaryEntry Entry
			{
				get { return (DictionaryEntry)Current; }
			}
			
			public object Key
			{
				get { return items[position].Key; }
			}
			
			public object Value
			{
				get { return items[position].Value; }
			}
			
			public bool MoveNext()
			{
				position++;
				return position < items.Length;
			}
			
			public void Reset()
			{
				position = -1;
			}
			
			public object Current
			{
				// Turns the array's out-of-range error into InvalidOperationException, so reading
				// Current before MoveNext, or after MoveNext returned false, follows the
				// IEnumerator contract. Key and Value do not do this and throw
				// IndexOutOfRangeException instead.
				get {
					try 
					{
						DictionaryEntry item = items[position];
						return item;
					} 
					catch ( System.IndexOutOfRangeException ) 
					{
						throw new System.InvalidOperationException ();
					}
				}
			}
		}	   
	}
}

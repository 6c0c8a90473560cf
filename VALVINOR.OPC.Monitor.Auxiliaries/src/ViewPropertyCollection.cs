/*
 * Keeps an ordered list of ViewProperty objects that can be found by position or by Name. Dispose
 * disposes each property, and each of those disposes its own value and drops its handlers. Add and
 * Remove compare by reference because ViewProperty does not override Equals, so one instance is
 * held at most once, while several instances may share a Name. Clone gives a new collection of
 * cloned properties through the private constructor.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace VALVINOR.OPC.Monitor.Auxiliaries
{
    [Serializable]
    public class ViewPropertyCollection : ICollection, IEnumerable, ICloneable, IDisposable
    {
        #region Members

        ArrayList objects;

        #endregion

        #region Constructors

        public ViewPropertyCollection()
        {
            objects = new ArrayList();
        }

        /// <summary>
        /// Fills the new list with a clone of each ViewProperty in the source and skips any other
        /// entry, so the list and its entries can change without touching the source. The value
        /// objects are still shared.
        /// </summary>
        private ViewPropertyCollection(ArrayList list)
        {
            this.objects = new ArrayList();

            ViewProperty prop;

            foreach (object obj in list)
            {
                prop = obj as ViewProperty;

                if (prop != null)
                {
                    this.objects.Add(prop.Clone());
                }
            }
        }

        ~ViewPropertyCollection()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// The Contains check keeps the same instance from being added twice, but a different
        /// instance with an equal Name is still added.
        /// </summary>
        public void Add(ViewProperty property)
        {
            if (!this.objects.Contains(property))
            {
                this.objects.Add(property);
            }
        }

        public void Remove(ViewProperty property)
        {
            if (this.objects.Contains(property))
            {
                this.objects.Remove(property);
            }
        }

        public bool Contains(ViewProperty property)
        {
            return this.objects.Contains(property);
        }

        /// <summary>
        /// An index outside 0 to Count-1 throws, as ArrayList does.
        /// </summary>
        public ViewProperty this[int Index]
        {
            get { return this.objects[Index] as ViewProperty; }
        }

        /// <summary>
        /// Removes only the first property with a matching name. The break ends the loop right
        /// after the removal, before the enumerator would move over the changed list.
        /// </summary>
        public void Remove(string Name)
        {
            foreach (object obj in this.objects)
            {
                ViewProperty prop = obj as ViewProperty;

                if (prop != null)
                {
                    if (prop.Name == Name)
                    {
                        this.objects.Remove(prop);

                        break;
                    }
                }
            }
        }

        public bool Contains(string Name)
        {
            foreach (object obj in this.objects)
            {
                ViewProperty prop = obj as ViewProperty;

                if (prop != null)
                {
                    if (prop.Name == Name)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the first match in insertion order, comparing names case-sensitively, or null
        /// when none matches. For example, with two properties both named "A", the one added first
        /// is returned.
        /// </summary>
        public ViewProperty this[string Name]
        {
            get
            {
                foreach (object obj in this.objects)
                {
                    ViewProperty prop = obj as ViewProperty;

                    if (prop != null)
                    {
                        if (prop.Name == Name)
                        {
                            return prop;
                        }
                    }
                }

                return null;
            }
        }

        #endregion

        #region ICollection Members

        public void CopyTo(Array array, int index)
        {
            this.objects.CopyTo(array, index);
        }

        public int Count
        {
            get { return this.objects.Count; }
        }

        public bool IsSynchronized
        {
            get { return this.objects.IsSynchronized; }
        }

        public object SyncRoot
        {
            get { return this.objects.SyncRoot; }
        }

        #endregion

        #region IEnumerable Members

        public IEnumerator GetEnumerator()
        {
            return this.objects.GetEnumerator();
        }

        public IEnumerator GetEnumerator<ItemViewProperty>()
        {
            return this.objects.GetEnumerator();
        }

        #endregion

        #region ICloneable Members

        public object Clone()
        {
            ViewPropertyCollection col = new ViewPropertyCollection(this.objects);

            return col;
        }

        #endregion

        #region IDisposable Members

        bool isDisposed;

        public void Dispose()
        {
            if (!isDisposed)
            {
                isDisposed = true;

                ViewProperty prop;

                // Clones share value objects, so disposing here also disposes values that a cloned
                // collection still holds.
                foreach (object obj in this.objects)
                {
                    prop = obj as ViewProperty;

                    if (prop != null)
                    {
                        prop.Dispose();
                    }
                }

                // Clearing after disposal leaves Count at zero, and the flag makes any later call
                // return at once.
                this.objects.Clear();
            }
        }

        #endregion
    }
}

/*
 * Hashtable whose keys match by object identity through ReferenceComparer, so equal but distinct
 * instances are stored separately.
 */
using System.Collections;

namespace VALVINOR.Core
{
    public class ObjectMap : Hashtable 
    {
        public ObjectMap():base(new ReferenceComparer())
        {
      
        }

        /// <summary>
        /// When overriding, an existing key with a non-null value is overwritten. Every other path
        /// calls Hashtable.Add, which throws on a duplicate key, including one stored with a null
        /// value.
        /// </summary>
        public void Add(object key, object value, bool overrideExistingValue)
        {
            if(overrideExistingValue)
            {
                if(this[key] != null)
                {
                    this[key] = value;
                    return;
                }

                Add(key, value);
                return;
            }
            Add(key, value);
        }

        /// <summary>
        /// An empty map returns null, not an empty array.
        /// </summary>
        public object[] ToArray()
        {
            var intCount = Values.Count;
            if (intCount == 0)
                return null;

            var oValues = new object[intCount];
            Values.CopyTo(oValues, 0);
            return oValues;
        }

    }
}

/*
 * Holds a node's overlay bitmap indexes as a list of ints and asks the node's control to refresh
 * the node's bitmap after each change. The node comes from the constructor or, once only, from
 * Init. With no node, a node whose Index is negative, or a node without a control, changes are
 * stored but no refresh is requested. Add inserts to keep the values ascending, whereas the
 * indexer setter writes in place without reordering.
 */
namespace MIVEZA.TreeView
{

using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Collections;
using Microsoft.Win32;




/// <include file='TreeView.xdoc' path='TreeView/docs[@type="OverlayIndexList"]/overview/*' />
[Serializable]
[Guid("7E2B4BEE-F5AF-46ae-9664-B56F7A8E3DF3")]
[ClassInterface(ClassInterfaceType.None)]
public class OverlayIndexList : ICollection, IOverlayIndexList
{
	private Node node;
	/// <summary>
	/// Stores boxed ints that Add keeps in ascending order; writes through the indexer can break
	/// that order.
	/// </summary>
	private ArrayList objects;




	/// <include file='TreeView.xdoc' path='TreeView/docs[@type="OverlayIndexList"]/OverlayIndexList/*' />
	public OverlayIndexList(Node node) {
		// A null node throws InvalidOperationException here, whereas Init throws
		// ArgumentNullException.
		if (node == null) throw new InvalidOperationException();

		this.node = node;
		this.objects = new ArrayList(2);
	}




	/// <include file='TreeView.xdoc' path='TreeView/docs[@type="OverlayIndexList"]/OverlayIndexList/*' />
	public OverlayIndexList() {
		this.objects = new ArrayList(2);
	}




	/// <include file='TreeView.xdoc' path='TreeView/docs[@type="OverlayIndexList"]/Count/*' />
	public virtual int Count {
		get { return this.objects.Count; }
	}




	/// <include file='TreeView.xdoc' path='TreeView/docs[@type="OverlayIndexList"]/IsReadOnly/*' />
	public virtual bool IsReadOnly {
		get { return false; }
	}




	/// <include file='TreeView.xdoc' path='TreeView/docs[@type="OverlayIndexList"]/SyncRoot/*' />
	public virtual object SyncRoot {
		get { return this.objects.SyncRoot; }
	}




	/// <include file='TreeView.xdoc' path='TreeView/docs[@type="OverlayIndexList"]/IsSynchronized/*' />
	public virtual bool IsSynchronized {
		get { return this.objects.IsSynchronized; }
	}




	/// <include file='TreeView.xdoc' path='TreeView/docs[@type="OverlayIndexList"]/this/*' />
	public virtual int this[int index] {
		// Unboxes the stored value; an index out of range throws ArgumentOutOfRangeException from
		// the ArrayList.
		get { return (int)this.objects[index]; }

		set {
			this.objects[index] = value;
			// A refresh is requested only for a node that has a non-negative Index and a control.
			if (node != null && node.Index >= 0 && node.Control != null)
				node.Control._UpdateNodeBitmap(node, -1);
		}
	}




	/// <include file='TreeView.xdoc' path='TreeView/docs[@type="OverlayIndexList"]/Init(INode)/*' />
	public virtual void Init(INode node) {
		// An INode that is not a Node becomes null, and the typed overload then throws
		// ArgumentNullException.
		this.Init(node as Node);
	}




	/// <include file='TreeView.xdoc' path='TreeView/docs[@type="OverlayIndexList"]/Init(Node)/*' />
	public void Init(Node node) {
		// Binding is allowed once; a list that already has a node throws.
		if (this.node != null) throw new InvalidOperationException();
		if (node == null) throw new ArgumentNullException("node");

		this.node = node;
	}




	/// <include file='TreeView.xdoc' path='TreeView/docs[@type="OverlayIndexList"]/Clear/*' />
	public virtual void Clear() {
		this.objects.Clear();
		if (node != null && node.Index >= 0 && node.Control != null)
			node.Control._UpdateNodeBitmap(node, -1);
 	}




	/// <include file='TreeView.xdoc' path='TreeView/docs[@type="OverlayIndexList"]/Remove/*' />
	public virtual void Remove(int bitmapIndex) {
		// Removes the first equal value. An absent value changes nothing, but a refresh is still
		// requested.
		this.objects.Remove(bitmapIndex);
		if (node != null && node.Index >= 0 && node.Control != null)
			node.Control._UpdateNodeBitmap(node, -1);
 	}




	/// <include file='TreeView.xdoc' path='TreeView/docs[@type="OverlayIndexList"]/RemoveAt/*' />
	public virtual void RemoveAt(int index) {
		this.objects.RemoveAt(index);
		if (node != null && node.Index >= 0 && node.Control != null)
			node.Control._UpdateNodeBitmap(node, -1);
 	}




	/// <include file='TreeView.xdoc' path='TreeView/docs[@type="OverlayIndexList"]/Add/*' />
	public virtual void Add(int bitmapIndex) {
		// Negative indexes are rejected before any change is made.
		if (bitmapIndex < 0) throw new ArgumentException("bitmapIndex");

		// Inserts before the first larger element, so equal values go after existing ones. For
		// example, adding 3 to [2,5] gives [2,3,5], and then adding 5 gives [2,3,5,5].
		for (int i = 0; i < this.objects.Count; i++) {
			if (bitmapIndex < this[i]) {
				this.objects.Insert(i, bitmapIndex);
				if (node != null && node.Index >= 0 && node.Control != null)
					node.Control._UpdateNodeBitmap(node, -1);
				return;
			}
		}

		this.objects.Add(bitmapIndex);
		if (node != null && node.Index >= 0 && node.Control != null)
			node.Control._UpdateNodeBitmap(node, -1);
	}




	/// <include file='TreeView.xdoc' path='TreeView/docs[@type="OverlayIndexList"]/Contains/*' />
	public bool Contains(int bitmapIndex) {
		// Boxed ints compare by value, so lookup finds equal indexes.
		return this.objects.Contains(bitmapIndex);
	}




	/// <include file='TreeView.xdoc' path='TreeView/docs[@type="OverlayIndexList"]/IndexOf/*' />
	public int IndexOf(int bitmapIndex) {
		return this.objects.IndexOf(bitmapIndex);
	}




	/// <include file='TreeView.xdoc' path='TreeView/docs[@type="OverlayIndexList"]/CopyTo/*' />
	public virtual void CopyTo(Array dest, int index) {
		this.objects.CopyTo(dest, index);
	}




	/// <include file='TreeView.xdoc' path='TreeView/docs[@type="OverlayIndexList"]/GetEnumerator/*' />
	public virtual IEnumerator GetEnumerator() {
		// Enumerates the live list; changing the list during enumeration makes the ArrayList
		// enumerator throw.
		return this.objects.GetEnumerator();
	}




}

}

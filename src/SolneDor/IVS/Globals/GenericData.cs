/*
 * Builds a tree of distinct values and finds each node by its value, so parent lookups, subtree
 * listings and ancestry checks need no walk from the root. GenericTree keeps a dictionary from
 * each value to its GenericNode. SetRoot must come first, because it clears that dictionary and
 * seeds it with the root. Each AddValue then hangs a new node under a parent that is already
 * stored. A GenericNode adds itself to its parent's child list while it is being built. Queries
 * then follow those child lists downward or the parent links upward.
 */
using System;
using System.Collections.Generic;

namespace SolneDor.IVS.Globals
{
    /// <summary>
    /// GenericTree encapsulates some magic behind a tree of nodes
    /// 
    /// determine all children (GetSubTree()) and the parent (GetParent()) node of a node.
    /// 
    /// Use SetRoot() to assign a root element to the tree.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class GenericTree<T> where T : struct, IComparable
    {
        private GenericNode<T> _root;

        /// <summary>
        /// Every node of the tree, keyed by its value, so a value can appear only once. GenericTree
        /// reaches nodes only through this dictionary.
        /// </summary>
        private Dictionary<T, GenericNode<T>> _valueToNode;

        public GenericTree()
        {
            _valueToNode = new Dictionary<T, GenericNode<T>>();
        }

        /// <summary>
        /// determine the root of the tree
        /// </summary>
        public void SetRoot(T value)
        {
            // The root is built with a null parent, which makes it IsRoot. Calling SetRoot again
            // starts a new tree, because the next line drops all earlier nodes.
            _root = new GenericNode<T>(value, null);

            _valueToNode.Clear();
            _valueToNode[value] = _root;
        }

        /// <summary>
        /// determine a new element in the tree
        /// </summary>
        public void AddValue(T value, T parent)
        {
            // The parent must already be stored, so values have to be added from the top down.
            // With root 1, AddValue(2, 1) and then AddValue(3, 2) succeed, but AddValue(3, 2) on
            // its own throws.
            if (!_valueToNode.ContainsKey(parent))
                throw new InvalidOperationException("Tree does not contain requested parent node [ " + parent + " ]");

            if (_valueToNode.ContainsKey(value))
                throw new InvalidOperationException("Tree does already contain value [ " + value + " ]");

            // The GenericNode constructor links the new node into its parent's child list, so only
            // the dictionary entry has to be added here.
            _valueToNode.Add(value, new GenericNode<T>(value, _valueToNode[parent]));
        }

        /// <summary>
        /// return the parent of a node
        /// returns null if there is no parent
        /// </summary>
        public T? GetParent(T value)
        {
            if (!_valueToNode.ContainsKey(value))
                throw new InvalidOperationException("Tree does not contain requested value [ " + value + " ]");

            GenericNode<T> node = _valueToNode[value];

            // The root is the only node built with no parent, so asking for the root value yields
            // null.
            if (node == null ||
                node.Parent == null)
                return null;

            return node.Parent.Value;
        }

        /// <summary>
        /// returns  value + child values
        /// </summary>
        public ICollection<T> GetSubTree(T value)
        {
            if (!_valueToNode.ContainsKey(value))
                throw new InvalidOperationException("Tree does not contain requested value [ " + value + " ]");

            List<T> result = new List<T>();

            result.Add(value);
            // Descendants follow the value itself, depth first and in insertion order. With root
            // 1, children 2 and 4, and 3 under 2, GetSubTree(1) gives 1, 2, 3, 4. The list is new
            // on each call, so changing it leaves the tree untouched.
            result.AddRange(_valueToNode[value].AllChildrenValues);

            return result;
        }

        /// <summary>
        /// returns if this value is contained in the node
        /// </summary>
        public bool IsSubValue(T value, T child)
        {
            // An unknown value or child gives false here instead of the exception that GetParent
            // and GetSubTree throw.
            if (!_valueToNode.ContainsKey(value))
                return false;

            if (!_valueToNode.ContainsKey(child))
                return false;

            // Walks upward from the child's parent, so this asks whether value is a strict
            // ancestor of child. IsSubValue(x, x) therefore returns false.
            return _valueToNode[child].IsChildOf(value);
        }
    }

    /// <summary>
    /// GenericNode encapsulates a node of a tree
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class GenericNode<T> where T : IComparable
    {
        private readonly T _value;
        private readonly GenericNode<T> _parent; //if root, null

        /// <summary>
        /// Direct children in the order they were built. It is filled only through AddChild, called
        /// from a child's constructor.
        /// </summary>
        private List<GenericNode<T>> _children;

        public GenericNode(T value, GenericNode<T> parent)
        {
            _children = new List<GenericNode<T>>();

            _value = value;

            if (parent != null)
            {
                _parent = parent;
                // The new node adds itself to its parent here, so the parent gains this child as
                // soon as the constructor runs.
                _parent.AddChild(this);
            }
        }

        private void AddChild(GenericNode<T> child)
        {
            // GenericNode does not override Equals, so Contains compares references and only keeps
            // the same node object from being listed twice.
            if (!_children.Contains(child))
                _children.Add(child);
        }

        public T Value
        {
            get { return _value; }
        }

        public GenericNode<T> Parent
        {
            get { return _parent; }
        }

        public bool IsRoot
        {
            get { return _parent == null; }
        }

        public IEnumerable<GenericNode<T>> Children
        {
            get
            {
                foreach (GenericNode<T> child in _children)
                    yield return child;
            }
        }

        public IEnumerable<GenericNode<T>> AllChildren
        {
            get
            {
                foreach (GenericNode<T> child in Children)
                {
                    yield return child;

                    // The child comes before its own descendants, which yields a pre-order,
                    // depth-first sequence. Each level of depth adds one nested iterator.
                    foreach (GenericNode<T> subChild in child.AllChildren)
                        yield return subChild;
                }
            }
        }

        public IEnumerable<T> ChildrenValues
        {
            get
            {
                foreach (GenericNode<T> child in Children)
                    yield return child.Value;
            }
        }

        public IEnumerable<T> AllChildrenValues
        {
            get
            {
                foreach (GenericNode<T> child in AllChildren)
                    yield return child.Value;
            }
        }

        public bool IsChildOf(T value)
        {
            GenericNode<T> node = _parent;
            while (node != null)
            {
                // The match uses Equals, not CompareTo, so the IComparable constraint plays no
                // part in it.
                if (node.Value.Equals(value))
                    return true;

                node = node.Parent;
            }

            return false;
        }

        #region ToString

        public override string ToString()
        {
            string result = null;
            if (IsRoot)
            {
                result = string.Format("{0} value = [{1}], root of tree", GetType(), _value);
            }
            else
            {
                result = string.Format("{0} value = [{1}], son of [{2}]", GetType(), _value, _parent.Value);
            }

            return result;
        }

        #endregion ToString
    }
}

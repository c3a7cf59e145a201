using System;
using System.Collections.Generic;

namespace SolneDor.IVS
{
	/// <summary>
	/// Currently only working with Mediaserver cameras.
	/// The guid for the actual entity is stored.
	/// </summary>
	public interface IEntity {
		/// <summary>
		/// The entity id.
		/// </summary>
		long ID { get; set; }
		/// <summary>
		/// The (name) of the entity.
		/// </summary>
		string Name { get; set; }
		/// <summary>
		/// The localized name of the entity.
		/// </summary>
		string LocalizedName { get; }

		/// <summary>
		/// The type of the entity.
		/// </summary>
		EntityType Type { get; set; }

		/// <summary>
		/// The media ID.
		/// </summary>
		long MediaID { get; set; }

		/// <summary>
		/// True if the entity is enabled.
		/// </summary>
		bool Enabled { get; set; }

		/// <summary>
		/// The state of the entity. Error means something is wrong with this entity while state means something is active.
		/// </summary>
		int Status { get; set; }
		/// <summary>
		/// True if the status contains an error.
		/// </summary>
		/// <returns></returns>
		bool IsStatusError();
		/// <summary>
		/// True if the state contains an error.
		/// </summary>
		/// <returns></returns>
		bool IsStatusState();

		/// <summary>
		/// Configuration data byte. Has the be deserialized.
		/// </summary>
		byte[] Cnf { get; }

		/// <summary>
		/// Creates a new entity with the same parameters except for the children.
		/// </summary>
		IEntity Copy { get; }
		/// <summary>
		/// Creates a deep copy of this entity -> also copies all children.
		/// </summary>
		IEntity DeepCopy { get; }

		/// <summary>
		/// Returns true if the given entity id is affected by this entity (root entities affect all).
		/// </summary>
		/// <param name="entityID"></param>
		/// <returns></returns>
		bool IsAffectedBy(long entityID);

		/// <summary>
		/// The parent entity.
		/// </summary>
		IEntity Parent { get; set; }
		/// <summary>
		/// Direct child entities.
		/// </summary>
		List<IEntity> Children { get; }
		/// <summary>
		/// The amount of direct children.
		/// </summary>
		int ChildCount { get; }
		/// <summary>
		/// True if this is a root entity.
		/// </summary>
		bool IsRoot { get; }
		/// <summary>
		/// Returns the child at the given index.
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		IEntity GetChildAt(int index);
		/// <summary>
		/// Adds a child entity at the end of the children list.
		/// </summary>
		/// <param name="child"></param>
		/// <returns></returns>
		int AddChild(IEntity child);
		/// <summary>
		/// Adds a child entity at the given index.
		/// </summary>
		/// <param name="child"></param>
		/// <param name="index"></param>
		/// <returns></returns>
		int AddChildAt(IEntity child, int index);
		/// <summary>
		/// Removes the given child. This is the same entity not a copy. Children are identified by entity id.
		/// </summary>
		/// <param name="child"></param>
		/// <returns></returns>
		int RemoveChild(IEntity child);
		/// <summary>
		/// Removes the child with the given entity id.
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		int RemoveChild(long id);
		/// <summary>
		/// Removes the child at the given index.
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		int RemoveChildAt(int index);

		/// <summary>
		/// Returns a string with the list of all children.
		/// </summary>
		/// <returns></returns>
		string ToTreeString();

		/// <summary>
		/// The installation ID of the entity.
		/// </summary>
		Guid InstallationID { get; set; }
	}
}

/*
 * Drag-drop container that adds callback slots for drag, drop, hover and swap events, a
 * droppability predicate, and lookups of the IKB_IconPlayer it holds.
 */
using UnityEngine;

public class IKB_DragDropContainer : DragDropContainer {

	public enum ContainerDragEventType {
		NONE = -1,
		DRAG,
		DROP,
		HOVER,
		SWAP
	};

	// drag drop item event delegate
	public delegate void OnDragContainer( GameObject dragItem );
	public delegate void OnDropContainer( GameObject dropItem );
	public delegate void OnHoverContainer( GameObject hoverItem );
	public delegate void OnSwapContainer( GameObject swapItem );

	public OnDragContainer onDragContainer;
    public OnDropContainer onDropContainer;
    public OnHoverContainer onHoverContainer;
    public OnSwapContainer onSwapContainer;

	// IsDroppable event handler
	public delegate bool IsDroppable( GameObject dropObject, GameObject srcContainer, GameObject dstContainer );
	public IsDroppable isDroppable;

	/// <summary>
	/// A container counts as empty when no IKB_IconPlayer is found on it or its children. The
	/// parameterless GetComponentInChildren skips inactive objects, so an inactive icon also reads
	/// as empty.
	/// </summary>
	public bool IsEmpty() {
		IKB_IconPlayer iconPlayer = GetComponentInChildren<IKB_IconPlayer>();
		// null -> empty container
		return ( iconPlayer == null );
	}

	public IKB_IconPlayer GetIconPlayer() {
		return GetComponentInChildren<IKB_IconPlayer>();
	}
}

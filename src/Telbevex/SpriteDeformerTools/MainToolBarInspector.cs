/*
 * Inspector toolbar modes: standard, vertex editing, bounds editing and color editing.
 */
using UnityEngine;
using Telbevex.SpriteDeformerTools;

namespace Telbevex.SpriteDeformerTools {
	public enum MainToolBarInspector {
		STANDART,
		EDIT_VERTICS,
		EDIT_BOUNDS,
		EDIT_COLOR
	}
}

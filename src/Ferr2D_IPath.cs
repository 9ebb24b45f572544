/*
 * Contract for objects rebuilt on demand, with a full-rebuild switch.
 */
using UnityEngine;

public interface Ferr2D_IPath {
	void Build(bool aFullRebuild);
}

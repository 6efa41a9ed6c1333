/*
 * Hook interfaces that let components handle TMX tiles, layers and objects, each receiving the
 * InstanceManager doing the instancing.
 */
using System;
using UnityEngine;
using TMX;

public interface ITmxTile {

	bool onTmxTile (InstanceManager obj, TileData tData);

}


public interface ItmxLayer {
	
	Transform onTmxLayer (InstanceManager obj,Transform parent , Layer lData);
	
}



public interface ItmxObject {
	
	bool onTmxObject (InstanceManager obj, Transform parent, TMX.Object oData);

}

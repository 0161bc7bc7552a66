// Stand-in for 2D Toolkit's tk2dSpriteCollectionData: only named by the ISpriteCollectionForceBuild
// interface; sprite names and ids live in tk2dBaseSprite here.
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour
{
}

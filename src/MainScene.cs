/*
 * A scene behaviour holding two private flags and a label string that starts empty.
 */
using UnityEngine;

public class MainScene : MonoBehaviour
{
    private bool autoRefresh;
    private bool openingFullScreenAd;
    private string tapPointsLabel = string.Empty;
}

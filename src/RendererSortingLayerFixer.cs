using UnityEngine;

public class RendererSortingLayerFixer : MonoBehaviour {

    //PUBLIC CLASSES
    public int layerNum;

    //PRIVATE VARIABLES
    Renderer[] _renderers;
    int i;
    int _max;
    /// <summary>
    /// Unless layerNum is -10000, the first Update applies it.
    /// </summary>
    private int _lastSortingLayerNum = -10000;

	// Use this for initialization
	void Start ()
    {
        // Collected once, so renderers added later keep their order.
        _renderers = GetComponentsInChildren<Renderer>();
	    if(_renderers != null)
        {
            _max = _renderers.Length;
        }
	}
	
	// Update is called once per frame
	void Update ()
    {
        if(_max > 0 && _lastSortingLayerNum != layerNum)
        {
            for(i = 0; i < _max; i++)
            {
                _renderers[i].sortingOrder = layerNum;
            }
            _lastSortingLayerNum = layerNum;
        }
        
	}

}

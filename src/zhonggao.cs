/*
 * Hides its own object two seconds after it starts, so it shows only briefly.
 */
using UnityEngine;

public class zhonggao : MonoBehaviour
{
    
    // Start is called before the first frame update
    void Start()
    {
        
        Invoke("hidezhonggao",2f);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    
    private void hidezhonggao()
    {
        gameObject.SetActive(false);
    }
}

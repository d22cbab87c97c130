/*
 * Calls ResetLevel on the assigned level manager whenever Escape is pressed.
 */
using UnityEngine;

namespace WuselingManager
{
    public class ResetLevel : MonoBehaviour
    {
        public WuselLevelManager levelManager;
        
        // Update is called once per frame
        void Update()
        {
            if(Input.GetKeyDown(KeyCode.Escape))
                levelManager.ResetLevel();
        }
    }
}

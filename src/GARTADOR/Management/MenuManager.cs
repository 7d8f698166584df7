/*
 * Title screen logic. Pressing Space shows the control keys and loads the game scene two seconds
 * later through Invoke. Escape quits the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace GARTADOR.Management
{
    public class MenuManager : MonoBehaviour
    {
        [SerializeField]
        protected UnityEngine.UI.Text startText;

        [SerializeField]
        protected string gameSceneName = "Game";

        public void LoadGame()
        {
            SceneManager.LoadScene(gameSceneName);
        }

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Space))
            {
                // The text update is skipped when no startText is assigned in the inspector.
                if (startText)
                    startText.text = "Get ready...\n\nKitteh 1: A & D\nKitteh 2: J & K";
                // Invoke calls LoadGame by name, so renaming that method silently stops the scene
                // load.
                Invoke("LoadGame", 2.0f);
            }

            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Application.Quit();
            }
        }
    }
}

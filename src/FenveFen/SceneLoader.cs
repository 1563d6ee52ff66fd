using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace FenveFen
{
    /// <summary>
    /// Loads scenes in the background and reports the progress. Lives on its own object, made on
    /// first use and kept across scene loads.
    /// </summary>
    public class SceneLoader : MonoBehaviour
    {
        public enum TransitionMethod
        {
            Default
        }

        /// <summary>
        /// Load progress from 0 to 1; the last call of each load gives 1.
        /// </summary>
        public static System.Action<float> OnLoadProgressChange;

        private static SceneLoader instance;

        private Scenes targetScene;
        private bool isLoading;

        public static SceneLoader Instance
        {
            get
            {
                if (instance == null)
                {
                    GameObject go = new GameObject("SceneLoader");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<SceneLoader>();
                    instance.targetScene = instance.GetActiveScene();
                }
                return instance;
            }
        }

        /// <summary>
        /// The scene being loaded, or the one loaded last.
        /// </summary>
        public Scenes GetTargetScene()
        {
            return targetScene;
        }

        /// <summary>
        /// A request made while another scene is still loading is ignored. The scene being left is
        /// stored as BufferManager.Vars.PreviousScene before the load starts. The Default
        /// transition has no parameter, so transitionParam is not read.
        /// </summary>
        public void SwitchToScene(Scenes scene, TransitionMethod method = TransitionMethod.Default, int transitionParam = -1, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (isLoading)
                return;

            BufferManager.SetVar(BufferManager.Vars.PreviousScene, GetActiveScene());
            targetScene = scene;
            isLoading = true;
            StartCoroutine(Load(scene.ToString(), mode));
        }

        /// <summary>
        /// The active scene as a Scenes member; a scene of another name counts as the last target.
        /// </summary>
        private Scenes GetActiveScene()
        {
            Scenes scene;
            if (System.Enum.TryParse(SceneManager.GetActiveScene().name, out scene))
                return scene;
            return targetScene;
        }

        private IEnumerator Load(string sceneName, LoadSceneMode mode)
        {
            AsyncOperation operation = SceneManager.LoadSceneAsync(sceneName, mode);
            while (!operation.isDone)
            {
                SetProgress(operation.progress);
                yield return null;
            }

            isLoading = false;
            SetProgress(1);
        }

        private void SetProgress(float progress)
        {
            if (OnLoadProgressChange != null)
                OnLoadProgressChange(Mathf.Clamp01(progress));
        }
    }
}

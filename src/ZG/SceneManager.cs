/*
 * Builds, runs and tears down one scene suite. The constructor matches sceneSuiteID against
 * SceneData.SCENE_SUITE_6 through SCENE_SUITE_11 and instantiates that suite's prefab from its
 * Scene_NN_Data path. It then creates a Platform, one BaseLandScape per landscape index and a
 * FullScreenParticleEffect, and each of them is given the suite ID. The first two also share the
 * caller's camera and the prefab's transform. Core advances those parts once per call, and Destroy
 * releases them along with the prefab instance; Core throws once Destroy has cleared the fields.
 */
using UnityEngine;
using System;

namespace ZG
{
    /// <summary>
    /// 场景管理器
    /// </summary>
	[System.Serializable]
	public class SceneManager
	{
        /// <summary>
        /// Selects which Scene_NN_Data class the constructor reads, and is handed on to every part
        /// the constructor creates.
        /// </summary>
        private int _sceneSuiteID;
        /// <summary>
        /// The prefab instance created in the constructor; Destroy removes it with
        /// GameObject.Destroy after the parts have been destroyed.
        /// </summary>
        private GameObject _sceneView;
        private Transform _sceneTransform;
        /// <summary>
        /// Holds one landscape per index and has length _landScapeNum; Destroy empties each slot
        /// and then sets the array to null.
        /// </summary>
        private BaseLandScape[] _landScapeList;
        /// <summary>
        /// Copied from the suite's LANDSCAPE_NUM, and it bounds the loops in the constructor, Core
        /// and Destroy.
        /// </summary>
        private int _landScapeNum;
        private Platform _platform;
        private FullScreenParticleEffect _fullScreenParticleEffect;
        /// <summary>
        /// Camera shared with Platform and each BaseLandScape; the constructor also sets its
        /// background color from the suite's SKY_COLOR.
        /// </summary>
        private BasicCamera _mainCamera;

		// 构造
		public SceneManager(int sceneSuiteID, BasicCamera mainCamera)
		{
            // Loop counter reused by whichever switch case runs.
            var i = 0;

            _sceneSuiteID = sceneSuiteID;

            // 装载场景
            _mainCamera = mainCamera;

            // Each branch loads the prefab named by that suite's SCENE_RESOURCE_PATH, for example
            // "Scene/06/Scene6_Step_01" for suite 6. Resources.Load only finds assets under a
            // Resources folder. If the asset is missing or is not a GameObject, the as cast gives
            // null and Instantiate fails.
            if(_sceneSuiteID == SceneData.SCENE_SUITE_6)
            {
                _sceneView = GameObject.Instantiate(Resources.Load(Scene_06_Data.SCENE_RESOURCE_PATH) as GameObject);
            }
            else if(_sceneSuiteID == SceneData.SCENE_SUITE_7)
            {
                _sceneView = GameObject.Instantiate(Resources.Load(Scene_07_Data.SCENE_RESOURCE_PATH) as GameObject);
            }
            else if(_sceneSuiteID == SceneData.SCENE_SUITE_8)
            {
                _sceneView = GameObject.Instantiate(Resources.Load(Scene_08_Data.SCENE_RESOURCE_PATH) as GameObject);
            }
            else if(_sceneSuiteID == SceneData.SCENE_SUITE_9)
            {
                _sceneView = GameObject.Instantiate(Resources.Load(Scene_09_Data.SCENE_RESOURCE_PATH) as GameObject);
            }
            else if(_sceneSuiteID == SceneData.SCENE_SUITE_10)
            {
                _sceneView = GameObject.Instantiate(Resources.Load(Scene_10_Data.SCENE_RESOURCE_PATH) as GameObject);
            }
            else if(_sceneSuiteID == SceneData.SCENE_SUITE_11)
            {
                _sceneView = GameObject.Instantiate(Resources.Load(Scene_11_Data.SCENE_RESOURCE_PATH) as GameObject);
            }
            else
            {
                // An ID matching none of the six suites throws here, before any object is
                // instantiated or the camera is changed.
                throw new Exception(MoleExceptions.INVALID_STATE_EXCEPTION);
            }

            // Cached transform of the prefab instance; it is passed to Platform and every
            // BaseLandScape, so it must be set before they are created.
            _sceneTransform = _sceneView.transform;

             // Transform.Find with a plain name checks direct children only, and the lookup is
             // repeated inside the block. When FrontSkin exists, the first Renderer on it or below
             // it gets its material's shader replaced by the named shader. It needs such a
             // Renderer, because otherwise the cast yields null and .material throws.
             if(_sceneTransform.Find("FrontSkin"))
            {
                ((Renderer)_sceneTransform.Find("FrontSkin").GetComponentInChildren(typeof(Renderer))).material.shader = Shader.Find("lanraRa/Both Side Vertex Lit No Effect");
            }

            // 赛道关
            _platform = new Platform(_sceneSuiteID, _sceneTransform, _mainCamera);
            
            // 风景关
            switch(_sceneSuiteID)
            {
                // Each case repeats the same steps with its own data class: it sets the camera
                // background to SKY_COLOR, sizes the array from LANDSCAPE_NUM, then creates
                // BaseLandScape 0 to LANDSCAPE_NUM - 1. For suite 6 that is 18 landscapes, indices
                // 0 to 17.
                case SceneData.SCENE_SUITE_6:
                    {
                        _mainCamera.SetBackGroundColor(Scene_06_Data.SKY_COLOR);

                        _landScapeNum = Scene_06_Data.LANDSCAPE_NUM;
                        _landScapeList = new BaseLandScape[_landScapeNum];

                        // Only the index i distinguishes the landscapes built here. The for body
                        // is the single assignment below, and the brace after it closes the case
                        // block.
                        for(i = 0;i < _landScapeNum;i++)
                        _landScapeList[i] = new BaseLandScape(sceneSuiteID, i, _mainCamera, _sceneTransform);
                        }
                    break;
                // Suite 7 builds 13 landscapes, indices 0 to 12.
                case SceneData.SCENE_SUITE_7:
                    {
                        _mainCamera.SetBackGroundColor(Scene_07_Data.SKY_COLOR);

                        _landScapeNum = Scene_07_Data.LANDSCAPE_NUM;
                        _landScapeList = new BaseLandScape[_landScapeNum];

                        for(i = 0;i < _landScapeNum;i++)
                        _landScapeList[i] = new BaseLandScape(sceneSuiteID, i, _mainCamera, _sceneTransform);
                    }
                    break;
                // Suite 8 builds 13 landscapes, indices 0 to 12.
                case SceneData.SCENE_SUITE_8:
                    {
                        _mainCamera.SetBackGroundColor(Scene_08_Data.SKY_COLOR);

                        _landScapeNum = Scene_08_Data.LANDSCAPE_NUM;
                        _landScapeList = new BaseLandScape[_landScapeNum];

                        for(i = 0;i < _landScapeNum;i++)
                        _landScapeList[i] = new BaseLandScape(sceneSuiteID, i, _mainCamera, _sceneTransform);
                    }
                    break;
                // Suite 9 builds 32 landscapes, indices 0 to 31.
                case SceneData.SCENE_SUITE_9:
                    {
                        _mainCamera.SetBackGroundColor(Scene_09_Data.SKY_COLOR);

                        _landScapeNum = Scene_09_Data.LANDSCAPE_NUM;
                        _landScapeList = new BaseLandScape[_landScapeNum];

                        for(i = 0;i < _landScapeNum;i++)
                        _landScapeList[i] = new BaseLandScape(sceneSuiteID, i, _mainCamera, _sceneTransform);
                    }
                    break;
                // Suite 10 builds 10 landscapes, indices 0 to 9.
                case SceneData.SCENE_SUITE_10:
                    {
                        _mainCamera.SetBackGroundColor(Scene_10_Data.SKY_COLOR);

                        _landScapeNum = Scene_10_Data.LANDSCAPE_NUM;
                        _landScapeList = new BaseLandScape[_landScapeNum];

                        for(i = 0;i < _landScapeNum;i++)
                        _landScapeList[i] = new BaseLandScape(sceneSuiteID, i, _mainCamera, _sceneTransform);
                    }
                    break;
                // Suite 11 builds 19 landscapes, indices 0 to 18.
                case SceneData.SCENE_SUITE_11:
                    {
                        _mainCamera.SetBackGroundColor(Scene_11_Data.SKY_COLOR);

                        _landScapeNum = Scene_11_Data.LANDSCAPE_NUM;
                        _landScapeList = new BaseLandScape[_landScapeNum];

                        for(i = 0;i < _landScapeNum;i++)
                        _landScapeList[i] = new BaseLandScape(sceneSuiteID, i, _mainCamera, _sceneTransform);
                    }
                    break;
                default:
                    throw new Exception(MoleExceptions.INVALID_STATE_EXCEPTION);
            }

            // Created last, after the camera color and the landscapes are set; it receives only
            // the suite ID.
            _fullScreenParticleEffect = new FullScreenParticleEffect(_sceneSuiteID);
		}
		
		/// <summary>
		/// Advances each part once per call in a fixed order: the platform first, then the
		/// landscapes in index order 0 to _landScapeNum - 1, then the particle effect. Calling it
		/// after Destroy throws, because _platform is null by then.
		/// </summary>
		public virtual void Core()
		{
            _platform.Core();
            
            for(var i = 0;i < _landScapeNum;i++)
            _landScapeList[i].Core();

            _fullScreenParticleEffect.Core();
		}

        /// <summary>
        /// Calls Destroy on each owned part, destroys the instantiated scene prefab and drops
        /// references. Calling this twice throws, because _platform and _landScapeList are
        /// already null.
        /// </summary>
        public virtual void Destroy()
        {
            int i;

            // The camera reference is only dropped here, not destroyed, since the camera came from
            // the caller.
            _mainCamera = null;

            _fullScreenParticleEffect.Destroy();
            
            _platform.Destroy();
            _platform = null;

            // Uses the stored _landScapeNum, so the count matches the array built in the
            // constructor, and each slot is cleared right after its own Destroy call.
            for(i = 0;i < _landScapeNum;i++)
            {
                _landScapeList[i].Destroy();
                _landScapeList[i] = null;
            }

            _landScapeList = null;
            _sceneTransform = null;
            // Runs after every part's Destroy call, so those calls happen while the prefab
            // instance still exists; Unity carries out GameObject.Destroy at the end of the
            // current frame.
            GameObject.Destroy(_sceneView);
            _sceneView = null;
        }
	}
}

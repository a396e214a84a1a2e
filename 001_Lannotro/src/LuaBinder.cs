using System;

public static class LuaBinder
{
    /// <summary>
    /// Registers the game and engine types with the given state. Each Wrap.Register call adds one
    /// class under whatever module is currently open, so a call's position in this Begin/End
    /// nesting decides the name scripts use for it.
    /// </summary>
    public static void Bind(LuaInterface.LuaState L)
    {
        // realtimeSinceStartup is in seconds and is not affected by time scale, so the logged
        // figure is wall time. For example, a start of 1.20 and an end of 1.45 logs 0.25.
        var timer = UnityEngine.Time.realtimeSinceStartup;

        // BeginModule(null) opens the global table. Every module opened below must be closed in
        // reverse order. The EndModule just before the preload block closes this one. A missing or
        // extra Begin/End call puts every later type under the wrong table in scripts.
        L.BeginModule(null);
#if LUA_BINDER_ALL_WRAPS
        DebuggerWrap.Register(L);
        UILayerContainerTypeWrap.Register(L);
        UITabsControlWrap.Register(L);
        UIAnimCtrlWrap.Register(L);
        UITimerWrap.Register(L);
        UISpriteChangeWrap.Register(L);
        UITextColorChangeWrap.Register(L);
        UISpriteStateWrap.Register(L);
        UIPanelPopupWrap.Register(L);
        SelectObjectWrap.Register(L);
        TransparentObjectWrap.Register(L);
        LoadSceneMgrWrap.Register(L);
        AudioManagerWrap.Register(L);
        FightTimeWrap.Register(L);
        ObjectProgressTipsWrap.Register(L);
        TrajectoryWrap.Register(L);
        AccelTrajectoryWrap.Register(L);
        TagWrap.Register(L);
        CircleProgressWrap.Register(L);
#endif
        LayerNameWrap.Register(L);
        NavMeshAreaNameWrap.Register(L);
        UITabControlEntryWrap.Register(L);
#if LUA_BINDER_ALL_WRAPS
        UtilWrap.Register(L);
        GlobalWrap.Register(L);
        ByteBufferWrap.Register(L);
        UnsafeByteBufferWrap.Register(L);
        NetworkManagerWrap.Register(L);
        ResourceManagerWrap.Register(L);
        PrefabPoolManagerWrap.Register(L);
        LuaHelperWrap.Register(L);
        UIEventListenerWrap.Register(L);
        UIEventListenerManagerWrap.Register(L);
        UIFollowTargetWrap.Register(L);
        UIFollowUIWrap.Register(L);
        UIProgressWrap.Register(L);
        TimerOutCtrWrap.Register(L);
        CombineMeshWrap.Register(L);
        iooWrap.Register(L);
        UIProgressAnimationWrap.Register(L);
        UIProgressAnimationExtraWrap.Register(L);
        UINumberWrap.Register(L);
        UISpriteFlashWrap.Register(L);
        UISpriteScaleWrap.Register(L);
#endif
        GameManagerWrap.Register(L);
#if LUA_BINDER_ALL_WRAPS
        SceneBarProcessWrap.Register(L);
        UISpriteColorChangeWrap.Register(L);
        DataIOWrap.Register(L);
        AnimationPlayerWrap.Register(L);
        UIHighLightMaskWrap.Register(L);
        GuideInfoWrap.Register(L);
        AnimationIDWrap.Register(L);
        UIRewardAnimCtrlorWrap.Register(L);
        UIFadeWrap.Register(L);
        UIScaleFadeManagerWrap.Register(L);
        UIAlphaWrap.Register(L);
        UISmoothProgressWrap.Register(L);
        CameraMoveWrap.Register(L);
        CameraParamFollowWrap.Register(L);
        ParabolaTrajectoryCanConWrap.Register(L);
        ParabolaTrajectoryWrap.Register(L);
        PostTipsMapDataWrap.Register(L);
        PostTipsBaseWrap.Register(L);
        PostTipsAreaWrap.Register(L);
        NewCanPostTipsAreaWrap.Register(L);
        ScenePostTipsWrap.Register(L);
        UIPigmyBoxGameWrap.Register(L);
        LannotroRichTextWrap.Register(L);
        UILoopTellMeWrap.Register(L);
        RenderTextureCheckWrap.Register(L);
        StoryMaskControllorWrap.Register(L);
        NcCurveAnimationWrap.Register(L);
        UIShakeWrap.Register(L);
        UISpineControlerWrap.Register(L);
        RotationAnimationWrap.Register(L);
        ExploreCamFactorWrap.Register(L);
#endif
        ExploreCamControlWrap.Register(L);
#if LUA_BINDER_ALL_WRAPS
        FogControllerWrap.Register(L);
#endif
        MainCamControlWrap.Register(L);
        MainCamFactorWrap.Register(L);
#if LUA_BINDER_ALL_WRAPS
        CastEffectInfoWrap.Register(L);
        ScrollRectAnimationWrap.Register(L);
        UIPanelAnimateCtrlWrap.Register(L);
#endif
        TransformUtilWrap.Register(L);
        BuildingLateMapDataWrap.Register(L);
#if LUA_BINDER_ALL_WRAPS
        BuildingLateTipsWrap.Register(L);
        GaussianBlurWrap.Register(L);
        GaussianBlurExWrap.Register(L);
        GravityCamera2Wrap.Register(L);
        ColliderButtonWrap.Register(L);
        PostBackEffectWrap.Register(L);
        UIEnterLayoutAnimWrap.Register(L);
        LuaObjectCounterWrap.Register(L);
        IGIMClientWrap.Register(L);
        IGIMDelegateWrap.Register(L);
        BuildingBottomWrap.Register(L);
        BuildingRuinsWrap.Register(L);
        BuildingBottomSelectedWrap.Register(L);
        PlayVideoManagerWrap.Register(L);
        ObstacleBottomWrap.Register(L);
        UIVideoEventWrap.Register(L);
        EnhanceScrollViewSoldierWrap.Register(L);
        EnhanceItemSoldierWrap.Register(L);
        ScrollPositionPercentUpdateCellWrap.Register(L);
        TFTRadarChartWrap.Register(L);
        LanguageManagerWrap.Register(L);
        ProfileSampleWrap.Register(L);
        QSDKManagerWrap.Register(L);
        MonoTrackerWrap.Register(L);
        LoadProcessBaseWrap.Register(L);
        NcEffectAniBehaviourWrap.Register(L);
        NcEffectBehaviourWrap.Register(L);
#endif
        CamCtrlBaseWrap.Register(L);
#if LUA_BINDER_ALL_WRAPS
        CastEffectInfoBaseWrap.Register(L);
        EffectInfoLifeTimeBaseWrap.Register(L);
        EffectInfoBaseWrap.Register(L);
#endif
        ObjectTrackerWrap.Register(L);
#if LUA_BINDER_ALL_WRAPS
        EnhanceScrollViewWrap.Register(L);
        EnhanceItemNormalWrap.Register(L);
        EnhanceItemWrap.Register(L);
#endif
        // Everything registered between here and the EndModule after the Application callbacks
        // becomes a field of the UnityEngine table in scripts, for example UnityEngine.GameObject.
        // Modules opened inside it nest further, so the next block is reached as
        // UnityEngine.EventSystems.
        L.BeginModule("UnityEngine");
#if LUA_BINDER_ALL_WRAPS
        UnityEngine_SystemInfoWrap.Register(L);
        UnityEngine_SpriteWrap.Register(L);
        UnityEngine_TextureWrap.Register(L);
        UnityEngine_Texture2DWrap.Register(L);
        UnityEngine_RectOffsetWrap.Register(L);
        UnityEngine_CanvasWrap.Register(L);
        UnityEngine_RectTransformWrap.Register(L);
        UnityEngine_RectWrap.Register(L);
        UnityEngine_AnimatorWrap.Register(L);
        UnityEngine_AudioListenerWrap.Register(L);
        UnityEngine_ComponentWrap.Register(L);
        UnityEngine_BehaviourWrap.Register(L);
        UnityEngine_MonoBehaviourWrap.Register(L);
        UnityEngine_GameObjectWrap.Register(L);
        UnityEngine_PrimitiveTypeWrap.Register(L);
        UnityEngine_TransformWrap.Register(L);
        UnityEngine_SpaceWrap.Register(L);
        UnityEngine_CameraWrap.Register(L);
        UnityEngine_CameraClearFlagsWrap.Register(L);
        UnityEngine_MaterialWrap.Register(L);
        UnityEngine_RendererWrap.Register(L);
        UnityEngine_SkinnedMeshRendererWrap.Register(L);
        UnityEngine_LightWrap.Register(L);
        UnityEngine_LightTypeWrap.Register(L);
        UnityEngine_ParticleSystemWrap.Register(L);
        UnityEngine_PhysicsWrap.Register(L);
        UnityEngine_ColliderWrap.Register(L);
        UnityEngine_TrackedReferenceWrap.Register(L);
        UnityEngine_QueueModeWrap.Register(L);
        UnityEngine_PlayModeWrap.Register(L);
        UnityEngine_AudioClipWrap.Register(L);
        UnityEngine_AudioSourceWrap.Register(L);
        UnityEngine_ApplicationWrap.Register(L);
        UnityEngine_RuntimePlatformWrap.Register(L);
        UnityEngine_InputWrap.Register(L);
        UnityEngine_LocationServiceWrap.Register(L);
        UnityEngine_LocationInfoWrap.Register(L);
        UnityEngine_LocationServiceStatusWrap.Register(L);
        UnityEngine_KeyCodeWrap.Register(L);
        UnityEngine_ScreenWrap.Register(L);
        UnityEngine_TimeWrap.Register(L);
        UnityEngine_RenderSettingsWrap.Register(L);
        UnityEngine_SleepTimeoutWrap.Register(L);
        UnityEngine_AsyncOperationWrap.Register(L);
        UnityEngine_AssetBundleWrap.Register(L);
        UnityEngine_QualitySettingsWrap.Register(L);
        UnityEngine_AnimationBlendModeWrap.Register(L);
        UnityEngine_WrapModeWrap.Register(L);
        UnityEngine_ShaderWrap.Register(L);
        UnityEngine_WWWWrap.Register(L);
        UnityEngine_AnimatorCullingModeWrap.Register(L);
        UnityEngine_RenderModeWrap.Register(L);
        UnityEngine_SpriteRendererWrap.Register(L);
        UnityEngine_ParticleSystemRendererWrap.Register(L);
        UnityEngine_ParticleSystemScalingModeWrap.Register(L);
        UnityEngine_SkyboxWrap.Register(L);
        UnityEngine_HorizontalWrapModeWrap.Register(L);
        UnityEngine_SystemLanguageWrap.Register(L);
        UnityEngine_LineRendererWrap.Register(L);
        UnityEngine_MotionWrap.Register(L);
        L.BeginModule("EventSystems");
        UnityEngine_EventSystems_UIBehaviourWrap.Register(L);
        UnityEngine_EventSystems_PointerEventDataWrap.Register(L);
        UnityEngine_EventSystems_BaseEventDataWrap.Register(L);
        UnityEngine_EventSystems_AbstractEventDataWrap.Register(L);
        UnityEngine_EventSystems_BaseRaycasterWrap.Register(L);
        L.EndModule();
        // UI stays open across its CanvasScaler and InputField child modules. The second of the
        // two EndModule calls after InputField is the one that closes UI.
        L.BeginModule("UI");
        UnityEngine_UI_GraphicWrap.Register(L);
        UnityEngine_UI_MaskableGraphicWrap.Register(L);
        UnityEngine_UI_TextWrap.Register(L);
        UnityEngine_UI_ImageWrap.Register(L);
        UnityEngine_UI_ToggleWrap.Register(L);
        UnityEngine_UI_ToggleGroupWrap.Register(L);
        UnityEngine_UI_GridLayoutGroupWrap.Register(L);
        UnityEngine_UI_ScrollRectWrap.Register(L);
        UnityEngine_UI_SelectableWrap.Register(L);
        UnityEngine_UI_ButtonWrap.Register(L);
        UnityEngine_UI_InputFieldWrap.Register(L);
        UnityEngine_UI_MaskWrap.Register(L);
        UnityEngine_UI_RawImageWrap.Register(L);
        UnityEngine_UI_OutlineWrap.Register(L);
        UnityEngine_UI_LayoutElementWrap.Register(L);
        UnityEngine_UI_CanvasScalerWrap.Register(L);
        UnityEngine_UI_VerticalLayoutGroupWrap.Register(L);
        UnityEngine_UI_GraphicRaycasterWrap.Register(L);
        UnityEngine_UI_SliderWrap.Register(L);
        UnityEngine_UI_TweenPosWrap.Register(L);
        UnityEngine_UI_TweenCGAlphaWrap.Register(L);
        UnityEngine_UI_TweenScaleWrap.Register(L);
        UnityEngine_UI_LayoutRebuilderWrap.Register(L);
        UnityEngine_UI_LayoutGroupWrap.Register(L);
        UnityEngine_UI_ShadowWrap.Register(L);
        UnityEngine_UI_BaseMeshEffectWrap.Register(L);
        UnityEngine_UI_HorizontalOrVerticalLayoutGroupWrap.Register(L);
        UnityEngine_UI_TweenMainWrap.Register(L);
        // A child module named after a class holds that class's nested types, so ScaleMode is
        // reached as UnityEngine.UI.CanvasScaler.ScaleMode.
        L.BeginModule("CanvasScaler");
        UnityEngine_UI_CanvasScaler_ScaleModeWrap.Register(L);
        L.EndModule();
        L.BeginModule("InputField");
        // This registers a plain function, not a class. Calling
        // UnityEngine.UI.InputField.OnValidateInput(fn) from a script returns a delegate that
        // wraps fn, and scripts can assign it wherever the engine expects that delegate type. The
        // other RegFunction calls under class-named modules follow the same pattern.
        L.RegFunction("OnValidateInput", UnityEngine_UI_InputField_OnValidateInput);
        L.EndModule();
        L.EndModule();
#endif
        L.BeginModule("AI");
#if LUA_BINDER_ALL_WRAPS
        UnityEngine_AI_NavMeshWrap.Register(L);
        UnityEngine_AI_NavMeshHitWrap.Register(L);
        UnityEngine_AI_NavMeshAgentWrap.Register(L);
#endif
        UnityEngine_AI_NavMeshObstacleWrap.Register(L);
#if LUA_BINDER_ALL_WRAPS
        UnityEngine_AI_NavMeshPathWrap.Register(L);
        UnityEngine_AI_ObstacleAvoidanceTypeWrap.Register(L);
#endif
        UnityEngine_AI_NavMeshPathStatusWrap.Register(L);
#if LUA_BINDER_ALL_WRAPS
        UnityEngine_AI_OffMeshLinkWrap.Register(L);
        L.BeginModule("NavMesh");
        L.RegFunction("OnNavMeshPreUpdate", UnityEngine_AI_NavMesh_OnNavMeshPreUpdate);
        L.EndModule();
#endif
        L.EndModule();
#if LUA_BINDER_ALL_WRAPS
        L.BeginModule("ParticleSystem");
        UnityEngine_ParticleSystem_MainModuleWrap.Register(L);
        L.EndModule();
        L.BeginModule("Networking");
        UnityEngine_Networking_UnityWebRequestWrap.Register(L);
        UnityEngine_Networking_DownloadHandlerWrap.Register(L);
        UnityEngine_Networking_DownloadHandlerBufferWrap.Register(L);
        L.EndModule();
        L.BeginModule("Profiling");
        UnityEngine_Profiling_ProfilerWrap.Register(L);
        L.EndModule();
#endif
        L.BeginModule("Video");
#if LUA_BINDER_ALL_WRAPS
        UnityEngine_Video_VideoClipWrap.Register(L);
        UnityEngine_Video_VideoPlayerWrap.Register(L);
#endif
        L.BeginModule("VideoPlayer");
        L.RegFunction("EventHandler", UnityEngine_Video_VideoPlayer_EventHandler);
        L.RegFunction("ErrorEventHandler", UnityEngine_Video_VideoPlayer_ErrorEventHandler);
        L.RegFunction("FrameReadyEventHandler", UnityEngine_Video_VideoPlayer_FrameReadyEventHandler);
        L.EndModule();
        L.EndModule();
        L.BeginModule("Events");
        L.RegFunction("UnityAction", UnityEngine_Events_UnityAction);
        L.EndModule();
        L.BeginModule("Canvas");
        L.RegFunction("WillRenderCanvases", UnityEngine_Canvas_WillRenderCanvases);
        L.EndModule();
        L.BeginModule("RectTransform");
        L.RegFunction("ReapplyDrivenProperties", UnityEngine_RectTransform_ReapplyDrivenProperties);
        L.EndModule();
        L.BeginModule("Camera");
        L.RegFunction("CameraCallback", UnityEngine_Camera_CameraCallback);
        L.EndModule();
        L.BeginModule("AudioClip");
        L.RegFunction("PCMReaderCallback", UnityEngine_AudioClip_PCMReaderCallback);
        L.RegFunction("PCMSetPositionCallback", UnityEngine_AudioClip_PCMSetPositionCallback);
        L.EndModule();
        L.BeginModule("Application");
        L.RegFunction("LowMemoryCallback", UnityEngine_Application_LowMemoryCallback);
        L.RegFunction("AdvertisingIdentifierCallback", UnityEngine_Application_AdvertisingIdentifierCallback);
        L.RegFunction("LogCallback", UnityEngine_Application_LogCallback);
        L.EndModule();
        // Closes UnityEngine. Every module from here to the global EndModule sits beside it at the
        // top level.
        L.EndModule();
        // System holds only delegate factories, plus list and dictionary wrappers in the nested
        // Collections.Generic module. Script names drop generic brackets, so Action<int> is
        // reached as Action_int and Action<float, float> as Action_float_float.
        L.BeginModule("System");
        L.RegFunction("Action", System_Action);
        L.RegFunction("Predicate_string", System_Predicate_string);
        L.RegFunction("Action_string", System_Action_string);
        L.RegFunction("Comparison_string", System_Comparison_string);
        L.RegFunction("Predicate_int", System_Predicate_int);
        L.RegFunction("Action_int", System_Action_int);
        L.RegFunction("Comparison_int", System_Comparison_int);
        L.RegFunction("Predicate_Lannotro_Q5_Base_CallbackList", System_Predicate_Lannotro_Q5_Base_CallbackList);
        L.RegFunction("Action_Lannotro_Q5_Base_CallbackList", System_Action_Lannotro_Q5_Base_CallbackList);
        L.RegFunction("Comparison_Lannotro_Q5_Base_CallbackList", System_Comparison_Lannotro_Q5_Base_CallbackList);
        L.RegFunction("Action_UnityEngine_GameObject", System_Action_UnityEngine_GameObject);
        L.RegFunction("Action_float", System_Action_float);
        L.RegFunction("Action_float_float", System_Action_float_float);
#if LUA_BINDER_ALL_WRAPS
        L.BeginModule("Collections");
        L.BeginModule("Generic");
        DictionaryStr2StrWrap.Register(L);
        ListStringWrap.Register(L);
        ListIntWrap.Register(L);
        System_Collections_Generic_List_Lannotro_Q5_Base_CallbackListWrap.Register(L);
        L.EndModule();
        L.EndModule();
#endif
        L.EndModule();
        // These three nested modules mirror the three-part namespace of the types below. The three
        // EndModule calls after the last Register close them innermost first.
#if LUA_BINDER_ALL_WRAPS
        L.BeginModule("Lannotro");
        L.BeginModule("Q5");
        L.BeginModule("Base");
        Lannotro_Q5_Base_BuildingWrap.Register(L);
        Lannotro_Q5_Base_LinkBuildingWrap.Register(L);
        Lannotro_Q5_Base_WallBuildingWrap.Register(L);
        Lannotro_Q5_Base_BunkerWrap.Register(L);
        Lannotro_Q5_Base_ObjectBaseWrap.Register(L);
        Lannotro_Q5_Base_ObjectManagerWrap.Register(L);
        Lannotro_Q5_Base_CallbackCs2LuaTypeWrap.Register(L);
        Lannotro_Q5_Base_CallbackListWrap.Register(L);
        Lannotro_Q5_Base_SoldierWrap.Register(L);
        Lannotro_Q5_Base_HeroWrap.Register(L);
        Lannotro_Q5_Base_BossWrap.Register(L);
        Lannotro_Q5_Base_OtherWrap.Register(L);
        Lannotro_Q5_Base_WorkerWrap.Register(L);
        Lannotro_Q5_Base_CastEffectWrap.Register(L);
        Lannotro_Q5_Base_FlyEffectWrap.Register(L);
        Lannotro_Q5_Base_FlyFanEffectWrap.Register(L);
        Lannotro_Q5_Base_FlyBoxEffectWrap.Register(L);
        Lannotro_Q5_Base_LaserEffectWrap.Register(L);
        Lannotro_Q5_Base_EndEffectWrap.Register(L);
        Lannotro_Q5_Base_EndBoxEffectWrap.Register(L);
        Lannotro_Q5_Base_EndBoxLaserEffectWrap.Register(L);
        Lannotro_Q5_Base_EndFireRainEffectWrap.Register(L);
        Lannotro_Q5_Base_HitEffectWrap.Register(L);
        Lannotro_Q5_Base_ScaleHitEffectWrap.Register(L);
        Lannotro_Q5_Base_BuffEffectWrap.Register(L);
        Lannotro_Q5_Base_SceneEffectWrap.Register(L);
        Lannotro_Q5_Base_EarlyWarningEffectWrap.Register(L);
        Lannotro_Q5_Base_CallbackManagerWrap.Register(L);
        Lannotro_Q5_Base_AStarWrap.Register(L);
        Lannotro_Q5_Base_SceneMapWrap.Register(L);
        Lannotro_Q5_Base_ColliderListenerWrap.Register(L);
        Lannotro_Q5_Base_TestChangeMatWrap.Register(L);
        Lannotro_Q5_Base_CharacterWrap.Register(L);
        Lannotro_Q5_Base_EffectWrap.Register(L);
        L.EndModule();
        L.EndModule();
        L.EndModule();
        L.BeginModule("DeviceConnector");
        DeviceConnector_DeviceWrap.Register(L);
        L.EndModule();
#endif
        L.BeginModule("BattlePreset");
        BattlePreset_AssistantWrap.Register(L);
        L.EndModule();
#if LUA_BINDER_ALL_WRAPS
        L.BeginModule("UIWidget");
        UIWidget_UILoopScrollRectWrap.Register(L);
        L.EndModule();
        L.BeginModule("UnityStandardAssets");
        L.BeginModule("ImageEffects");
        UnityStandardAssets_ImageEffects_ScreenOverlayWrap.Register(L);
        UnityStandardAssets_ImageEffects_BloomOptimizedWrap.Register(L);
        UnityStandardAssets_ImageEffects_VignetteAndChromaticAberrationWrap.Register(L);
        UnityStandardAssets_ImageEffects_ScreenSpaceAmbientOcclusionWrap.Register(L);
        UnityStandardAssets_ImageEffects_ColorCorrectionCurvesWrap.Register(L);
        UnityStandardAssets_ImageEffects_GlobalFogWrap.Register(L);
        UnityStandardAssets_ImageEffects_PostEffectsBaseWrap.Register(L);
        L.EndModule();
        L.EndModule();
#endif
        // This is another three-level namespace path. It needs three matching EndModule calls
        // before the next top-level module opens.
        L.BeginModule("com");
        L.BeginModule("amap");
        L.BeginModule("api");
        com_amap_api_AMapWrap.Register(L);
        com_amap_api_AMapLayerWrap.Register(L);
        com_amap_api_AMapMarkerWrap.Register(L);
        com_amap_api_CameraPrositionWrap.Register(L);
        L.EndModule();
        L.EndModule();
        L.EndModule();
        // Four nested modules give a four-part script path. Four EndModule calls must follow the
        // single Register inside them.
#if LUA_BINDER_ALL_WRAPS
        L.BeginModule("Assets");
        L.BeginModule("Code");
        L.BeginModule("Scripts");
        L.BeginModule("Effect");
        Assets_Code_Scripts_Effect_UIEffectCreatorWrap.Register(L);
        L.EndModule();
        L.EndModule();
        L.EndModule();
        L.EndModule();
#endif
        L.BeginModule("Util");
        L.RegFunction("VoidDelegate", Util_VoidDelegate);
        L.RegFunction("VoidDelegateXArgs", Util_VoidDelegateXArgs);
        L.RegFunction("BoolDelagete", Util_BoolDelagete);
        L.RegFunction("DragDelegate", Util_DragDelegate);
        L.EndModule();
        // IGIMDelegate also has a class registration earlier in the global module. This module
        // adds the factories for its nested delegate types under the same name.
        L.BeginModule("IGIMDelegate");
        L.RegFunction("VoidDelegate", IGIMDelegate_VoidDelegate);
        L.RegFunction("VoidStringDelegate", IGIMDelegate_VoidStringDelegate);
        L.RegFunction("VoidIntDelegate", IGIMDelegate_VoidIntDelegate);
        L.RegFunction("VoidStringStringStringDelegate", IGIMDelegate_VoidStringStringStringDelegate);
        L.RegFunction("VoidStringIntDelegate", IGIMDelegate_VoidStringIntDelegate);
        L.EndModule();
        // Closes the global module opened at the start of Bind. It must come after every other
        // EndModule and before BeginPreLoad, or the preload entries are announced with an open
        // module still pending.
        L.EndModule();

        // Types between BeginPreLoad and EndPreLoad are only announced here, not registered. Each
        // entry pairs a script name with an opener method and the managed type, and the opener
        // does the registration when the type is first used. That is why these twelve types are
        // not counted in the cost logged below.
#if LUA_BINDER_ALL_WRAPS
        L.BeginPreLoad();
        // The name string must match the module path and class that the opener registers under,
        // because scripts ask for the type by this name. The typeof argument ties the entry to the
        // managed type so the opener can also be triggered from that type.
        L.AddPreLoad("UnityEngine.MeshRenderer", LuaOpen_UnityEngine_MeshRenderer, typeof(UnityEngine.MeshRenderer));
        L.AddPreLoad("UnityEngine.BoxCollider", LuaOpen_UnityEngine_BoxCollider, typeof(UnityEngine.BoxCollider));
        L.AddPreLoad("UnityEngine.MeshCollider", LuaOpen_UnityEngine_MeshCollider, typeof(UnityEngine.MeshCollider));
        L.AddPreLoad("UnityEngine.SphereCollider", LuaOpen_UnityEngine_SphereCollider, typeof(UnityEngine.SphereCollider));
        L.AddPreLoad("UnityEngine.CharacterController", LuaOpen_UnityEngine_CharacterController, typeof(UnityEngine.CharacterController));
        L.AddPreLoad("UnityEngine.CapsuleCollider", LuaOpen_UnityEngine_CapsuleCollider, typeof(UnityEngine.CapsuleCollider));
        L.AddPreLoad("UnityEngine.Animation", LuaOpen_UnityEngine_Animation, typeof(UnityEngine.Animation));
        L.AddPreLoad("UnityEngine.AnimationClip", LuaOpen_UnityEngine_AnimationClip, typeof(UnityEngine.AnimationClip));
        L.AddPreLoad("UnityEngine.AnimationState", LuaOpen_UnityEngine_AnimationState, typeof(UnityEngine.AnimationState));
        L.AddPreLoad("UnityEngine.BlendWeights", LuaOpen_UnityEngine_BlendWeights, typeof(UnityEngine.BlendWeights));
        L.AddPreLoad("UnityEngine.RenderTexture", LuaOpen_UnityEngine_RenderTexture, typeof(UnityEngine.RenderTexture));
        L.AddPreLoad("UnityEngine.Rigidbody", LuaOpen_UnityEngine_Rigidbody, typeof(UnityEngine.Rigidbody));
        L.EndPreLoad();
#endif

        // Only the eager registrations fall inside this window. Preload openers that run later add
        // their cost at first use and are not counted here.
        Debugger.Log("Register lua type cost time: {0}", UnityEngine.Time.realtimeSinceStartup - timer);
    }

#if LUA_BINDER_ALL_WRAPS
    /// <summary>
    /// Script-callable factory for InputField.OnValidateInput. Argument 1 must be a function. With
    /// exactly one argument, the delegate calls that function on its own. With two or more,
    /// argument 2 is read as a table and passed as self, so a method on a script object can be
    /// bound. Arguments after the second are ignored, and the single return value is the delegate.
    /// The attribute marks the method as callable from native code, which ahead-of-time compiled
    /// builds need for methods handed to the script runtime, so the method must stay static.
    /// </summary>
    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int UnityEngine_UI_InputField_OnValidateInput(IntPtr L)
    {
        // Any managed exception, including a wrong argument type raised by the Check calls,
        // becomes a script error here instead of unwinding across the native call boundary.
        try
        {
            // The count is read before any value is pushed, so it reflects only the caller's
            // arguments.
            int count = LuaInterface.LuaDLL.lua_gettop(L);
            // A missing or non-function first argument fails here, so a call with no arguments
            // never reaches the branch below.
            LuaInterface.LuaFunction func = LuaInterface.ToLua.CheckLuaFunction(L, 1);

            if (count == 1)
            {
                Delegate arg0 = LuaInterface.DelegateTraits<UnityEngine.UI.InputField.OnValidateInput>.Create(func);
                LuaInterface.ToLua.Push(L, arg0);
            }
            else
            {
                // The table is kept with the function so the delegate can invoke it as a method on
                // that object.
                LuaInterface.LuaTable self = LuaInterface.ToLua.CheckLuaTable(L, 2);
                Delegate arg0 = LuaInterface.DelegateTraits<UnityEngine.UI.InputField.OnValidateInput>.Create(func, self);
                LuaInterface.ToLua.Push(L, arg0);
            }
            // Exactly one value, the delegate, was pushed by whichever branch ran.
            return 1;
        }
        catch (Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Factory for NavMesh.OnNavMeshPreUpdate. Its argument handling and error conversion match the
    /// OnValidateInput factory.
    /// </summary>
    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int UnityEngine_AI_NavMesh_OnNavMeshPreUpdate(IntPtr L)
    {
        try
        {
            int count = LuaInterface.LuaDLL.lua_gettop(L);
            LuaInterface.LuaFunction func = LuaInterface.ToLua.CheckLuaFunction(L, 1);

            if (count == 1)
            {
                Delegate arg0 = LuaInterface.DelegateTraits<UnityEngine.AI.NavMesh.OnNavMeshPreUpdate>.Create(func);
                LuaInterface.ToLua.Push(L, arg0);
            }
            else
            {
                LuaInterface.LuaTable self = LuaInterface.ToLua.CheckLuaTable(L, 2);
                Delegate arg0 = LuaInterface.DelegateTraits<UnityEngine.AI.NavMesh.OnNavMeshPreUpdate>.Create(func, self);
                LuaInterface.ToLua.Push(L, arg0);
            }
            return 1;
        }
        catch (Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }
#endif

    /// <summary>
    /// Factory for VideoPlayer.EventHandler: it takes a function, plus an optional self table as
    /// the second argument, and returns the delegate.
    /// </summary>
    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int UnityEngine_Video_VideoPlayer_EventHandler(IntPtr L)
    {
        try
        {
            int count = LuaInterface.LuaDLL.lua_gettop(L);
            LuaInterface.LuaFunction func = LuaInterface.ToLua.CheckLuaFunction(L, 1);

            if (count == 1)
            {
                Delegate arg0 = LuaInterface.DelegateTraits<UnityEngine.Video.VideoPlayer.EventHandler>.Create(func);
                LuaInterface.ToLua.Push(L, arg0);
            }
            else
            {
                LuaInterface.LuaTable self = LuaInterface.ToLua.CheckLuaTable(L, 2);
                Delegate arg0 = LuaInterface.DelegateTraits<UnityEngine.Video.VideoPlayer.EventHandler>.Create(func, self);
                LuaInterface.ToLua.Push(L, arg0);
            }
            return 1;
        }
        catch (Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Factory for VideoPlayer.ErrorEventHandler. It follows the same one-or-two-argument rule as
    /// the other delegate factories.
    /// </summary>
    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int UnityEngine_Video_VideoPlayer_ErrorEventHandler(IntPtr L)
    {
        try
        {
            int count = LuaInterface.LuaDLL.lua_gettop(L);
            LuaInterface.LuaFunction func = LuaInterface.ToLua.CheckLuaFunction(L, 1);

            if (count == 1)
            {
                Delegate arg0 = LuaInterface.DelegateTraits<UnityEngine.Video.VideoPlayer.ErrorEventHandler>.Create(func);
                LuaInterface.ToLua.Push(L, arg0);
            }
            else
            {
                LuaInterface.LuaTable self = LuaInterface.ToLua.CheckLuaTable(L, 2);
                Delegate arg0 = LuaInterface.DelegateTraits<UnityEngine.Video.VideoPlayer.ErrorEventHandler>.Create(func, self);
                LuaInterface.ToLua.Push(L, arg0);
            }
            return 1;
        }
        catch (Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Factory for VideoPlayer.FrameReadyEventHandler. It follows the same one-or-two-argument rule
    /// as the other delegate factories.
    /// </summary>
    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int UnityEngine_Video_VideoPlayer_FrameReadyEventHandler(IntPtr L)
    {
        try
        {
            int count = LuaInterface.LuaDLL.lua_gettop(L);
            LuaInterface.LuaFunction func = LuaInterface.ToLua.CheckLuaFunction(L, 1);

            if (count == 1)
            {
                Delegate arg0 = LuaInterface.DelegateTraits<UnityEngine.Video.VideoPlayer.FrameReadyEventHandler>.Create(func);
                LuaInterface.ToLua.Push(L, arg0);
            }
            else
            {
                LuaInterface.LuaTable self = LuaInterface.ToLua.CheckLuaTable(L, 2);
                Delegate arg0 = LuaInterface.DelegateTraits<UnityEngine.Video.VideoPlayer.FrameReadyEventHandler>.Create(func, self);
                LuaInterface.ToLua.Push(L, arg0);
            }
            return 1;
        }
        catch (Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Factory for UnityAction. Scripts use it to build delegates for engine events that take this
    /// type.
    /// </summary>
    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int UnityEngine_Events_UnityAction(IntPtr L)
    {
        try
        {
            int count = LuaInterface.LuaDLL.lua_gettop(L);
            LuaInterface.LuaFunction func = LuaInterface.ToLua.CheckLuaFunction(L, 1);

            if (count == 1)
            {
                Delegate arg0 = LuaInterface.DelegateTraits<UnityEngine.Events.UnityAction>.Create(func);
                LuaInterface.ToLua.Push(L, arg0);
            }
            else
            {
                LuaInterface.LuaTable self = LuaInterface.ToLua.CheckLuaTable(L, 2);
                Delegate arg0 = LuaInterface.DelegateTraits<UnityEngine.Events.UnityAction>.Create(func, self);
                LuaInterface.ToLua.Push(L, arg0);
            }
            return 1;
        }
        catch (Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Factory for Canvas.WillRenderCanvases. Argument 1 is the function and argument 2, if
    /// present, is the self table.
    /// </summary>
    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int UnityEngine_Canvas_WillRenderCanvases(IntPtr L)
    {
        try
        {
            int count = LuaInterface.LuaDLL.lua_gettop(L);
            LuaInterface.LuaFunction func = LuaInterface.ToLua.CheckLuaFunction(L, 1);

            if (count == 1)
            {
                Delegate arg0 = LuaInterface.DelegateTraits<UnityEngine.Canvas.WillRenderCanvases>.Create(func);
                LuaInterface.ToLua.Push(L, arg0);
            }
            else
            {
                LuaInterface.LuaTable self = LuaInterface.ToLua.CheckLuaTable(L, 2);
                Delegate arg0 = LuaInterface.DelegateTraits<UnityEngine.Canvas.WillRenderCanvases>.Create(func, self);
                LuaInterface.ToLua.Push(L, arg0);
            }
            return 1;
        }
        catch (Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Factory for RectTransform.ReapplyDrivenProperties. It uses the same
    /// function-plus-optional-table rule.
    /// </summary>
    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int UnityEngine_RectTransform_ReapplyDrivenProperties(IntPtr L)
    {
        try
        {
            int count = LuaInterface.LuaDLL.lua_gettop(L);
            LuaInterface.LuaFunction func = LuaInterface.ToLua.CheckLuaFunction(L, 1);

            if (count == 1)
            {
                Delegate arg0 = LuaInterface.DelegateTraits<UnityEngine.RectTransform.ReapplyDrivenProperties>.Create(func);
                LuaInterface.ToLua.Push(L, arg0);
            }
            else
            {
                LuaInterface.LuaTable self = LuaInterface.ToLua.CheckLuaTable(L, 2);
                Delegate arg0 = LuaInterface.DelegateTraits<UnityEngine.RectTransform.ReapplyDrivenProperties>.Create(func, self);
                LuaInterface.ToLua.Push(L, arg0);
            }
            return 1;
        }
        catch (Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Factory for Camera.CameraCallback. It uses the same function-plus-optional-table rule.
    /// </summary>
    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int UnityEngine_Camera_CameraCallback(IntPtr L)
    {
        try
        {
            int count = LuaInterface.LuaDLL.lua_gettop(L);
            LuaInterface.LuaFunction func = LuaInterface.ToLua.CheckLuaFunction(L, 1);

            if (count == 1)
            {
                Delegate arg0 = LuaInterface.DelegateTraits<UnityEngine.Camera.CameraCallback>.Create(func);
                LuaInterface.ToLua.Push(L, arg0);
            }
            else
            {
                LuaInterface.LuaTable self = LuaInterface.ToLua.CheckLuaTable(L, 2);
                Delegate arg0 = LuaInterface.DelegateTraits<UnityEngine.Camera.CameraCallback>.Create(func, self);
                LuaInterface.ToLua.Push(L, arg0);
            }
            return 1;
        }
        catch (Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Factory for AudioClip.PCMReaderCallback. It uses the same function-plus-optional-table rule.
    /// </summary>
    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int UnityEngine_AudioClip_PCMReaderCallback(IntPtr L)
    {
        try
        {
            int count = LuaInterface.LuaDLL.lua_gettop(L);
            LuaInterface.LuaFunction func = LuaInterface.ToLua.CheckLuaFunction(L, 1);

            if (count == 1)
            {
                Delegate arg0 = LuaInterface.DelegateTraits<UnityEngine.AudioClip.PCMReaderCallback>.Create(func);
                LuaInterface.ToLua.Push(L, arg0);
            }
            else
            {
                LuaInterface.LuaTable self = LuaInterface.ToLua.CheckLuaTable(L, 2);
                Delegate arg0 = LuaInterface.DelegateTraits<UnityEngine.AudioClip.PCMReaderCallback>.Create(func, self);
                LuaInterface.ToLua.Push(L, arg0);
            }
            return 1;
        }
        catch (Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Factory for AudioClip.PCMSetPositionCallback. It uses the same function-plus-optional-table
    /// rule.
    /// </summary>
    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int UnityEngine_AudioClip_PCMSetPositionCallback(IntPtr L)
    {
        try
        {
            int count = LuaInterface.LuaDLL.lua_gettop(L);
            LuaInterface.LuaFunction func = LuaInterface.ToLua.CheckLuaFunction(L, 1);

            if (count == 1)
            {
                Delegate arg0 = LuaInterface.DelegateTraits<UnityEngine.AudioClip.PCMSetPositionCallback>.Create(func);
                LuaInterface.ToLua.Push(L, arg0);
            }
            else
            {
                LuaInterface.LuaTable self = LuaInterface.ToLua.CheckLuaTable(L, 2);
                Delegate arg0 = LuaInterface.DelegateTraits<UnityEngine.AudioClip.PCMSetPositionCallback>.Create(func, self);
                LuaInterface.ToLua.Push(L, arg0);
            }
            return 1;
        }
        catch (Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Factory for Application.LowMemoryCallback. It uses the same function-plus-optional-table
    /// rule.
    /// </summary>
    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int UnityEngine_Application_LowMemoryCallback(IntPtr L)
    {
        try
        {
            int count = LuaInterface.LuaDLL.lua_gettop(L);
            LuaInterface.LuaFunction func = LuaInterface.ToLua.CheckLuaFunction(L, 1);

            if (count == 1)
            {
                Delegate arg0 = LuaInterface.DelegateTraits<UnityEngine.Application.LowMemoryCallback>.Create(func);
                LuaInterface.ToLua.Push(L, arg0);
            }
            else
            {
                LuaInterface.LuaTable self = LuaInterface.ToLua.CheckLuaTable(L, 2);
                Delegate arg0 = LuaInterface.DelegateTraits<UnityEngine.Application.LowMemoryCallback>.Create(func, self);
                LuaInterface.ToLua.Push(L, arg0);
            }
            return 1;
        }
        catch (Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Factory for Application.AdvertisingIdentifierCallback. It uses the same
    /// function-plus-optional-table rule.
    /// </summary>
    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int UnityEngine_Application_AdvertisingIdentifierCallback(IntPtr L)
    {
        try
        {
            int count = LuaInterface.LuaDLL.lua_gettop(L);
            LuaInterface.LuaFunction func = LuaInterface.ToLua.CheckLuaFunction(L, 1);

            if (count == 1)
            {
                Delegate arg0 = LuaInterface.DelegateTraits<UnityEngine.Application.AdvertisingIdentifierCallback>.Create(func);
                LuaInterface.ToLua.Push(L, arg0);
            }
            else
            {
                LuaInterface.LuaTable self = LuaInterface.ToLua.CheckLuaTable(L, 2);
                Delegate arg0 = LuaInterface.DelegateTraits<UnityEngine.Application.AdvertisingIdentifierCallback>.Create(func, self);
                LuaInterface.ToLua.Push(L, arg0);
            }
            return 1;
        }
        catch (Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Factory for Application.LogCallback. It uses the same function-plus-optional-table rule.
    /// </summary>
    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int UnityEngine_Application_LogCallback(IntPtr L)
    {
        try
        {
            int count = LuaInterface.LuaDLL.lua_gettop(L);
            LuaInterface.LuaFunction func = LuaInterface.ToLua.CheckLuaFunction(L, 1);

            if (count == 1)
            {
                Delegate arg0 = LuaInterface.DelegateTraits<UnityEngine.Application.LogCallback>.Create(func);
                LuaInterface.ToLua.Push(L, arg0);
            }
            else
            {
                LuaInterface.LuaTable self = LuaInterface.ToLua.CheckLuaTable(L, 2);
                Delegate arg0 = LuaInterface.DelegateTraits<UnityEngine.Application.LogCallback>.Create(func, self);
                LuaInterface.ToLua.Push(L, arg0);
            }
            return 1;
        }
        catch (Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Factory for System.Action, registered as System.Action in scripts.
    /// </summary>
    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int System_Action(IntPtr L)
    {
        try
        {
            int count = LuaInterface.LuaDLL.lua_gettop(L);
            LuaInterface.LuaFunction func = LuaInterface.ToLua.CheckLuaFunction(L, 1);

            if (count == 1)
            {
                Delegate arg0 = LuaInterface.DelegateTraits<System.Action>.Create(func);
                LuaInterface.ToLua.Push(L, arg0);
            }
            else
            {
                LuaInterface.LuaTable self = LuaInterface.ToLua.CheckLuaTable(L, 2);
                Delegate arg0 = LuaInterface.DelegateTraits<System.Action>.Create(func, self);
                LuaInterface.ToLua.Push(L, arg0);
            }
            return 1;
        }
        catch (Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Factory for Predicate&lt;string&gt;, registered in scripts under the name Predicate_string.
    /// </summary>
    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int System_Predicate_string(IntPtr L)
    {
        try
        {
            int count = LuaInterface.LuaDLL.lua_gettop(L);
            LuaInterface.LuaFunction func = LuaInterface.ToLua.CheckLuaFunction(L, 1);

            if (count == 1)
            {
                Delegate arg0 = LuaInterface.DelegateTraits<System.Predicate<string>>.Create(func);
                LuaInterface.ToLua.Push(L, arg0);
            }
            else
            {
                LuaInterface.LuaTable self = LuaInterface.ToLua.CheckLuaTable(L, 2);
                Delegate arg0 = LuaInterface.DelegateTraits<System.Predicate<string>>.Create(func, self);
                LuaInterface.ToLua.Push(L, arg0);
            }
            return 1;
        }
        catch (Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Factory for Action&lt;string&gt;, registered in scripts under the name Action_string.
    /// </summary>
    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int System_Action_string(IntPtr L)
    {
        try
        {
            int count = LuaInterface.LuaDLL.lua_gettop(L);
            LuaInterface.LuaFunction func = LuaInterface.ToLua.CheckLuaFunction(L, 1);

            if (count == 1)
            {
                Delegate arg0 = LuaInterface.DelegateTraits<System.Action<string>>.Create(func);
                LuaInterface.ToLua.Push(L, arg0);
            }
            else
            {
                LuaInterface.LuaTable self = LuaInterface.ToLua.CheckLuaTable(L, 2);
                Delegate arg0 = LuaInterface.DelegateTraits<System.Action<string>>.Create(func, self);
                LuaInterface.ToLua.Push(L, arg0);
            }
            return 1;
        }
        catch (Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Factory for Comparison&lt;string&gt;, registered in scripts under the name
    /// Comparison_string.
    /// </summary>
    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int System_Comparison_string(IntPtr L)
    {
        try
        {
            int count = LuaInterface.LuaDLL.lua_gettop(L);
            LuaInterface.LuaFunction func = LuaInterface.ToLua.CheckLuaFunction(L, 1);

            if (count == 1)
            {
                Delegate arg0 = LuaInterface.DelegateTraits<System.Comparison<string>>.Create(func);
                LuaInterface.ToLua.Push(L, arg0);
            }
            else
            {
                LuaInterface.LuaTable self = LuaInterface.ToLua.CheckLuaTable(L, 2);
                Delegate arg0 = LuaInterface.DelegateTraits<System.Comparison<string>>.Create(func, self);
                LuaInterface.ToLua.Push(L, arg0);
            }
            return 1;
        }
        catch (Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Factory for Predicate&lt;int&gt;, registered in scripts under the name Predicate_int.
    /// </summary>
    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int System_Predicate_int(IntPtr L)
    {
        try
        {
            int count = LuaInterface.LuaDLL.lua_gettop(L);
            LuaInterface.LuaFunction func = LuaInterface.ToLua.CheckLuaFunction(L, 1);

            if (count == 1)
            {
                Delegate arg0 = LuaInterface.DelegateTraits<System.Predicate<int>>.Create(func);
                LuaInterface.ToLua.Push(L, arg0);
            }
            else
            {
                LuaInterface.LuaTable self = LuaInterface.ToLua.CheckLuaTable(L, 2);
                Delegate arg0 = LuaInterface.DelegateTraits<System.Predicate<int>>.Create(func, self);
                LuaInterface.ToLua.Push(L, arg0);
            }
            return 1;
        }
        catch (Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Factory for Action&lt;int&gt;, registered in scripts under the name Action_int.
    /// </summary>
    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int System_Action_int(IntPtr L)
    {
        try
        {
            int count = LuaInterface.LuaDLL.lua_gettop(L);
            LuaInterface.LuaFunction func = LuaInterface.ToLua.CheckLuaFunction(L, 1);

            if (count == 1)
            {
                Delegate arg0 = LuaInterface.DelegateTraits<System.Action<int>>.Create(func);
                LuaInterface.ToLua.Push(L, arg0);
            }
            else
            {
                LuaInterface.LuaTable self = LuaInterface.ToLua.CheckLuaTable(L, 2);
                Delegate arg0 = LuaInterface.DelegateTraits<System.Action<int>>.Create(func, self);
                LuaInterface.ToLua.Push(L, arg0);
            }
            return 1;
        }
        catch (Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Factory for Comparison&lt;int&gt;, registered in scripts under the name Comparison_int.
    /// </summary>
    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int System_Comparison_int(IntPtr L)
    {
        try
        {
            int count = LuaInterface.LuaDLL.lua_gettop(L);
            LuaInterface.LuaFunction func = LuaInterface.ToLua.CheckLuaFunction(L, 1);

            if (count == 1)
            {
                Delegate arg0 = LuaInterface.DelegateTraits<System.Comparison<int>>.Create(func);
                LuaInterface.ToLua.Push(L, arg0);
            }
            else
            {
                LuaInterface.LuaTable self = LuaInterface.ToLua.CheckLuaTable(L, 2);
                Delegate arg0 = LuaInterface.DelegateTraits<System.Comparison<int>>.Create(func, self);
                LuaInterface.ToLua.Push(L, arg0);
            }
            return 1;
        }
        catch (Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Factory for a Predicate over CallbackList. Its script name joins the namespace parts with
    /// underscores.
    /// </summary>
    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int System_Predicate_Lannotro_Q5_Base_CallbackList(IntPtr L)
    {
        try
        {
            int count = LuaInterface.LuaDLL.lua_gettop(L);
            LuaInterface.LuaFunction func = LuaInterface.ToLua.CheckLuaFunction(L, 1);

            if (count == 1)
            {
                Delegate arg0 = LuaInterface.DelegateTraits<System.Predicate<Lannotro.Q5.Base.CallbackList>>.Create(func);
                LuaInterface.ToLua.Push(L, arg0);
            }
            else
            {
                LuaInterface.LuaTable self = LuaInterface.ToLua.CheckLuaTable(L, 2);
                Delegate arg0 = LuaInterface.DelegateTraits<System.Predicate<Lannotro.Q5.Base.CallbackList>>.Create(func, self);
                LuaInterface.ToLua.Push(L, arg0);
            }
            return 1;
        }
        catch (Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Factory for an Action over CallbackList. Its script name joins the namespace parts with
    /// underscores.
    /// </summary>
    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int System_Action_Lannotro_Q5_Base_CallbackList(IntPtr L)
    {
        try
        {
            int count = LuaInterface.LuaDLL.lua_gettop(L);
            LuaInterface.LuaFunction func = LuaInterface.ToLua.CheckLuaFunction(L, 1);

            if (count == 1)
            {
                Delegate arg0 = LuaInterface.DelegateTraits<System.Action<Lannotro.Q5.Base.CallbackList>>.Create(func);
                LuaInterface.ToLua.Push(L, arg0);
            }
            else
            {
                LuaInterface.LuaTable self = LuaInterface.ToLua.CheckLuaTable(L, 2);
                Delegate arg0 = LuaInterface.DelegateTraits<System.Action<Lannotro.Q5.Base.CallbackList>>.Create(func, self);
                LuaInterface.ToLua.Push(L, arg0);
            }
            return 1;
        }
        catch (Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Factory for a Comparison over CallbackList. Its script name joins the namespace parts with
    /// underscores.
    /// </summary>
    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int System_Comparison_Lannotro_Q5_Base_CallbackList(IntPtr L)
    {
        try
        {
            int count = LuaInterface.LuaDLL.lua_gettop(L);
            LuaInterface.LuaFunction func = LuaInterface.ToLua.CheckLuaFunction(L, 1);

            if (count == 1)
            {
                Delegate arg0 = LuaInterface.DelegateTraits<System.Comparison<Lannotro.Q5.Base.CallbackList>>.Create(func);
                LuaInterface.ToLua.Push(L, arg0);
            }
            else
            {
                LuaInterface.LuaTable self = LuaInterface.ToLua.CheckLuaTable(L, 2);
                Delegate arg0 = LuaInterface.DelegateTraits<System.Comparison<Lannotro.Q5.Base.CallbackList>>.Create(func, self);
                LuaInterface.ToLua.Push(L, arg0);
            }
            return 1;
        }
        catch (Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Factory for Action&lt;GameObject&gt;, registered in scripts as
    /// System.Action_UnityEngine_GameObject.
    /// </summary>
    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int System_Action_UnityEngine_GameObject(IntPtr L)
    {
        try
        {
            int count = LuaInterface.LuaDLL.lua_gettop(L);
            LuaInterface.LuaFunction func = LuaInterface.ToLua.CheckLuaFunction(L, 1);

            if (count == 1)
            {
                Delegate arg0 = LuaInterface.DelegateTraits<System.Action<UnityEngine.GameObject>>.Create(func);
                LuaInterface.ToLua.Push(L, arg0);
            }
            else
            {
                LuaInterface.LuaTable self = LuaInterface.ToLua.CheckLuaTable(L, 2);
                Delegate arg0 = LuaInterface.DelegateTraits<System.Action<UnityEngine.GameObject>>.Create(func, self);
                LuaInterface.ToLua.Push(L, arg0);
            }
            return 1;
        }
        catch (Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Factory for Action&lt;float&gt;, registered in scripts under the name Action_float.
    /// </summary>
    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int System_Action_float(IntPtr L)
    {
        try
        {
            int count = LuaInterface.LuaDLL.lua_gettop(L);
            LuaInterface.LuaFunction func = LuaInterface.ToLua.CheckLuaFunction(L, 1);

            if (count == 1)
            {
                Delegate arg0 = LuaInterface.DelegateTraits<System.Action<float>>.Create(func);
                LuaInterface.ToLua.Push(L, arg0);
            }
            else
            {
                LuaInterface.LuaTable self = LuaInterface.ToLua.CheckLuaTable(L, 2);
                Delegate arg0 = LuaInterface.DelegateTraits<System.Action<float>>.Create(func, self);
                LuaInterface.ToLua.Push(L, arg0);
            }
            return 1;
        }
        catch (Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Factory for the two-argument Action&lt;float, float&gt;. The generic arguments appear in the
    /// script name in order.
    /// </summary>
    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int System_Action_float_float(IntPtr L)
    {
        try
        {
            int count = LuaInterface.LuaDLL.lua_gettop(L);
            LuaInterface.LuaFunction func = LuaInterface.ToLua.CheckLuaFunction(L, 1);

            if (count == 1)
            {
                Delegate arg0 = LuaInterface.DelegateTraits<System.Action<float, float>>.Create(func);
                LuaInterface.ToLua.Push(L, arg0);
            }
            else
            {
                LuaInterface.LuaTable self = LuaInterface.ToLua.CheckLuaTable(L, 2);
                Delegate arg0 = LuaInterface.DelegateTraits<System.Action<float, float>>.Create(func, self);
                LuaInterface.ToLua.Push(L, arg0);
            }
            return 1;
        }
        catch (Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Factory for Util.VoidDelegate, registered in the top-level Util module.
    /// </summary>
    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int Util_VoidDelegate(IntPtr L)
    {
        try
        {
            int count = LuaInterface.LuaDLL.lua_gettop(L);
            LuaInterface.LuaFunction func = LuaInterface.ToLua.CheckLuaFunction(L, 1);

            if (count == 1)
            {
                Delegate arg0 = LuaInterface.DelegateTraits<Util.VoidDelegate>.Create(func);
                LuaInterface.ToLua.Push(L, arg0);
            }
            else
            {
                LuaInterface.LuaTable self = LuaInterface.ToLua.CheckLuaTable(L, 2);
                Delegate arg0 = LuaInterface.DelegateTraits<Util.VoidDelegate>.Create(func, self);
                LuaInterface.ToLua.Push(L, arg0);
            }
            return 1;
        }
        catch (Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Factory for Util.VoidDelegateXArgs, registered in the top-level Util module.
    /// </summary>
    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int Util_VoidDelegateXArgs(IntPtr L)
    {
        try
        {
            int count = LuaInterface.LuaDLL.lua_gettop(L);
            LuaInterface.LuaFunction func = LuaInterface.ToLua.CheckLuaFunction(L, 1);

            if (count == 1)
            {
                Delegate arg0 = LuaInterface.DelegateTraits<Util.VoidDelegateXArgs>.Create(func);
                LuaInterface.ToLua.Push(L, arg0);
            }
            else
            {
                LuaInterface.LuaTable self = LuaInterface.ToLua.CheckLuaTable(L, 2);
                Delegate arg0 = LuaInterface.DelegateTraits<Util.VoidDelegateXArgs>.Create(func, self);
                LuaInterface.ToLua.Push(L, arg0);
            }
            return 1;
        }
        catch (Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Factory for Util.BoolDelagete. The script name keeps the type's spelling exactly, so scripts
    /// must use it as written.
    /// </summary>
    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int Util_BoolDelagete(IntPtr L)
    {
        try
        {
            int count = LuaInterface.LuaDLL.lua_gettop(L);
            LuaInterface.LuaFunction func = LuaInterface.ToLua.CheckLuaFunction(L, 1);

            if (count == 1)
            {
                Delegate arg0 = LuaInterface.DelegateTraits<Util.BoolDelagete>.Create(func);
                LuaInterface.ToLua.Push(L, arg0);
            }
            else
            {
                LuaInterface.LuaTable self = LuaInterface.ToLua.CheckLuaTable(L, 2);
                Delegate arg0 = LuaInterface.DelegateTraits<Util.BoolDelagete>.Create(func, self);
                LuaInterface.ToLua.Push(L, arg0);
            }
            return 1;
        }
        catch (Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Factory for Util.DragDelegate, registered in the top-level Util module.
    /// </summary>
    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int Util_DragDelegate(IntPtr L)
    {
        try
        {
            int count = LuaInterface.LuaDLL.lua_gettop(L);
            LuaInterface.LuaFunction func = LuaInterface.ToLua.CheckLuaFunction(L, 1);

            if (count == 1)
            {
                Delegate arg0 = LuaInterface.DelegateTraits<Util.DragDelegate>.Create(func);
                LuaInterface.ToLua.Push(L, arg0);
            }
            else
            {
                LuaInterface.LuaTable self = LuaInterface.ToLua.CheckLuaTable(L, 2);
                Delegate arg0 = LuaInterface.DelegateTraits<Util.DragDelegate>.Create(func, self);
                LuaInterface.ToLua.Push(L, arg0);
            }
            return 1;
        }
        catch (Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Factory for IGIMDelegate.VoidDelegate. It takes a function and an optional self table.
    /// </summary>
    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int IGIMDelegate_VoidDelegate(IntPtr L)
    {
        try
        {
            int count = LuaInterface.LuaDLL.lua_gettop(L);
            LuaInterface.LuaFunction func = LuaInterface.ToLua.CheckLuaFunction(L, 1);

            if (count == 1)
            {
                Delegate arg0 = LuaInterface.DelegateTraits<IGIMDelegate.VoidDelegate>.Create(func);
                LuaInterface.ToLua.Push(L, arg0);
            }
            else
            {
                LuaInterface.LuaTable self = LuaInterface.ToLua.CheckLuaTable(L, 2);
                Delegate arg0 = LuaInterface.DelegateTraits<IGIMDelegate.VoidDelegate>.Create(func, self);
                LuaInterface.ToLua.Push(L, arg0);
            }
            return 1;
        }
        catch (Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Factory for IGIMDelegate.VoidStringDelegate. It takes a function and an optional self table.
    /// </summary>
    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int IGIMDelegate_VoidStringDelegate(IntPtr L)
    {
        try
        {
            int count = LuaInterface.LuaDLL.lua_gettop(L);
            LuaInterface.LuaFunction func = LuaInterface.ToLua.CheckLuaFunction(L, 1);

            if (count == 1)
            {
                Delegate arg0 = LuaInterface.DelegateTraits<IGIMDelegate.VoidStringDelegate>.Create(func);
                LuaInterface.ToLua.Push(L, arg0);
            }
            else
            {
                LuaInterface.LuaTable self = LuaInterface.ToLua.CheckLuaTable(L, 2);
                Delegate arg0 = LuaInterface.DelegateTraits<IGIMDelegate.VoidStringDelegate>.Create(func, self);
                LuaInterface.ToLua.Push(L, arg0);
            }
            return 1;
        }
        catch (Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Factory for IGIMDelegate.VoidIntDelegate. It takes a function and an optional self table.
    /// </summary>
    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int IGIMDelegate_VoidIntDelegate(IntPtr L)
    {
        try
        {
            int count = LuaInterface.LuaDLL.lua_gettop(L);
            LuaInterface.LuaFunction func = LuaInterface.ToLua.CheckLuaFunction(L, 1);

            if (count == 1)
            {
                Delegate arg0 = LuaInterface.DelegateTraits<IGIMDelegate.VoidIntDelegate>.Create(func);
                LuaInterface.ToLua.Push(L, arg0);
            }
            else
            {
                LuaInterface.LuaTable self = LuaInterface.ToLua.CheckLuaTable(L, 2);
                Delegate arg0 = LuaInterface.DelegateTraits<IGIMDelegate.VoidIntDelegate>.Create(func, self);
                LuaInterface.ToLua.Push(L, arg0);
            }
            return 1;
        }
        catch (Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Factory for IGIMDelegate.VoidStringStringStringDelegate. It takes a function and an optional
    /// self table.
    /// </summary>
    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int IGIMDelegate_VoidStringStringStringDelegate(IntPtr L)
    {
        try
        {
            int count = LuaInterface.LuaDLL.lua_gettop(L);
            LuaInterface.LuaFunction func = LuaInterface.ToLua.CheckLuaFunction(L, 1);

            if (count == 1)
            {
                Delegate arg0 = LuaInterface.DelegateTraits<IGIMDelegate.VoidStringStringStringDelegate>.Create(func);
                LuaInterface.ToLua.Push(L, arg0);
            }
            else
            {
                LuaInterface.LuaTable self = LuaInterface.ToLua.CheckLuaTable(L, 2);
                Delegate arg0 = LuaInterface.DelegateTraits<IGIMDelegate.VoidStringStringStringDelegate>.Create(func, self);
                LuaInterface.ToLua.Push(L, arg0);
            }
            return 1;
        }
        catch (Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Factory for IGIMDelegate.VoidStringIntDelegate. It takes a function and an optional self
    /// table.
    /// </summary>
    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int IGIMDelegate_VoidStringIntDelegate(IntPtr L)
    {
        try
        {
            int count = LuaInterface.LuaDLL.lua_gettop(L);
            LuaInterface.LuaFunction func = LuaInterface.ToLua.CheckLuaFunction(L, 1);

            if (count == 1)
            {
                Delegate arg0 = LuaInterface.DelegateTraits<IGIMDelegate.VoidStringIntDelegate>.Create(func);
                LuaInterface.ToLua.Push(L, arg0);
            }
            else
            {
                LuaInterface.LuaTable self = LuaInterface.ToLua.CheckLuaTable(L, 2);
                Delegate arg0 = LuaInterface.DelegateTraits<IGIMDelegate.VoidStringIntDelegate>.Create(func, self);
                LuaInterface.ToLua.Push(L, arg0);
            }
            return 1;
        }
        catch (Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

#if LUA_BINDER_ALL_WRAPS
    /// <summary>
    /// Opener for the MeshRenderer preload entry, run by the script runtime when the type is first
    /// needed. LuaState.Get maps the raw pointer back to the managed state that Bind received.
    /// Failures become script errors in the same way as in the delegate factories.
    /// </summary>
    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int LuaOpen_UnityEngine_MeshRenderer(IntPtr L)
    {
        try
        {
            LuaInterface.LuaState state = LuaInterface.LuaState.Get(L);
            // Reopening UnityEngine makes the class land at the same path an eager registration in
            // Bind would have given it.
            state.BeginPreModule("UnityEngine");
            UnityEngine_MeshRendererWrap.Register(state);
            // The metatable reference exists only after the Register call above, so it must be
            // read after that call. EndPreModule leaves the value that becomes this opener's
            // result.
            int preLoadRef = state.GetMetaReference(typeof(UnityEngine.MeshRenderer));
            state.EndPreModule(L, preLoadRef);
            // This matches the single value EndPreModule left on the stack.
            return 1;
        }
        catch (Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Opener for BoxCollider. Like the MeshRenderer opener, it registers under UnityEngine and
    /// returns the type's table.
    /// </summary>
    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int LuaOpen_UnityEngine_BoxCollider(IntPtr L)
    {
        try
        {
            LuaInterface.LuaState state = LuaInterface.LuaState.Get(L);
            state.BeginPreModule("UnityEngine");
            UnityEngine_BoxColliderWrap.Register(state);
            int preLoadRef = state.GetMetaReference(typeof(UnityEngine.BoxCollider));
            state.EndPreModule(L, preLoadRef);
            return 1;
        }
        catch (Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Opener for MeshCollider. Like the MeshRenderer opener, it registers under UnityEngine and
    /// returns the type's table.
    /// </summary>
    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int LuaOpen_UnityEngine_MeshCollider(IntPtr L)
    {
        try
        {
            LuaInterface.LuaState state = LuaInterface.LuaState.Get(L);
            state.BeginPreModule("UnityEngine");
            UnityEngine_MeshColliderWrap.Register(state);
            int preLoadRef = state.GetMetaReference(typeof(UnityEngine.MeshCollider));
            state.EndPreModule(L, preLoadRef);
            return 1;
        }
        catch (Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Opener for SphereCollider. Like the MeshRenderer opener, it registers under UnityEngine and
    /// returns the type's table.
    /// </summary>
    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int LuaOpen_UnityEngine_SphereCollider(IntPtr L)
    {
        try
        {
            LuaInterface.LuaState state = LuaInterface.LuaState.Get(L);
            state.BeginPreModule("UnityEngine");
            UnityEngine_SphereColliderWrap.Register(state);
            int preLoadRef = state.GetMetaReference(typeof(UnityEngine.SphereCollider));
            state.EndPreModule(L, preLoadRef);
            return 1;
        }
        catch (Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Opener for CharacterController. Like the MeshRenderer opener, it registers under UnityEngine
    /// and returns the type's table.
    /// </summary>
    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int LuaOpen_UnityEngine_CharacterController(IntPtr L)
    {
        try
        {
            LuaInterface.LuaState state = LuaInterface.LuaState.Get(L);
            state.BeginPreModule("UnityEngine");
            UnityEngine_CharacterControllerWrap.Register(state);
            int preLoadRef = state.GetMetaReference(typeof(UnityEngine.CharacterController));
            state.EndPreModule(L, preLoadRef);
            return 1;
        }
        catch (Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Opener for CapsuleCollider. Like the MeshRenderer opener, it registers under UnityEngine and
    /// returns the type's table.
    /// </summary>
    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int LuaOpen_UnityEngine_CapsuleCollider(IntPtr L)
    {
        try
        {
            LuaInterface.LuaState state = LuaInterface.LuaState.Get(L);
            state.BeginPreModule("UnityEngine");
            UnityEngine_CapsuleColliderWrap.Register(state);
            int preLoadRef = state.GetMetaReference(typeof(UnityEngine.CapsuleCollider));
            state.EndPreModule(L, preLoadRef);
            return 1;
        }
        catch (Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Opener for Animation. Like the MeshRenderer opener, it registers under UnityEngine and
    /// returns the type's table.
    /// </summary>
    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int LuaOpen_UnityEngine_Animation(IntPtr L)
    {
        try
        {
            LuaInterface.LuaState state = LuaInterface.LuaState.Get(L);
            state.BeginPreModule("UnityEngine");
            UnityEngine_AnimationWrap.Register(state);
            int preLoadRef = state.GetMetaReference(typeof(UnityEngine.Animation));
            state.EndPreModule(L, preLoadRef);
            return 1;
        }
        catch (Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Opener for AnimationClip. Like the MeshRenderer opener, it registers under UnityEngine and
    /// returns the type's table.
    /// </summary>
    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int LuaOpen_UnityEngine_AnimationClip(IntPtr L)
    {
        try
        {
            LuaInterface.LuaState state = LuaInterface.LuaState.Get(L);
            state.BeginPreModule("UnityEngine");
            UnityEngine_AnimationClipWrap.Register(state);
            int preLoadRef = state.GetMetaReference(typeof(UnityEngine.AnimationClip));
            state.EndPreModule(L, preLoadRef);
            return 1;
        }
        catch (Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Opener for AnimationState. Like the MeshRenderer opener, it registers under UnityEngine and
    /// returns the type's table.
    /// </summary>
    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int LuaOpen_UnityEngine_AnimationState(IntPtr L)
    {
        try
        {
            LuaInterface.LuaState state = LuaInterface.LuaState.Get(L);
            state.BeginPreModule("UnityEngine");
            UnityEngine_AnimationStateWrap.Register(state);
            int preLoadRef = state.GetMetaReference(typeof(UnityEngine.AnimationState));
            state.EndPreModule(L, preLoadRef);
            return 1;
        }
        catch (Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Opener for BlendWeights. Like the MeshRenderer opener, it registers under UnityEngine and
    /// returns the type's table.
    /// </summary>
    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int LuaOpen_UnityEngine_BlendWeights(IntPtr L)
    {
        try
        {
            LuaInterface.LuaState state = LuaInterface.LuaState.Get(L);
            state.BeginPreModule("UnityEngine");
            UnityEngine_BlendWeightsWrap.Register(state);
            int preLoadRef = state.GetMetaReference(typeof(UnityEngine.BlendWeights));
            state.EndPreModule(L, preLoadRef);
            return 1;
        }
        catch (Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Opener for RenderTexture. Like the MeshRenderer opener, it registers under UnityEngine and
    /// returns the type's table.
    /// </summary>
    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int LuaOpen_UnityEngine_RenderTexture(IntPtr L)
    {
        try
        {
            LuaInterface.LuaState state = LuaInterface.LuaState.Get(L);
            state.BeginPreModule("UnityEngine");
            UnityEngine_RenderTextureWrap.Register(state);
            int preLoadRef = state.GetMetaReference(typeof(UnityEngine.RenderTexture));
            state.EndPreModule(L, preLoadRef);
            return 1;
        }
        catch (Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Opener for Rigidbody. Like the MeshRenderer opener, it registers under UnityEngine and
    /// returns the type's table.
    /// </summary>
    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int LuaOpen_UnityEngine_Rigidbody(IntPtr L)
    {
        try
        {
            LuaInterface.LuaState state = LuaInterface.LuaState.Get(L);
            state.BeginPreModule("UnityEngine");
            UnityEngine_RigidbodyWrap.Register(state);
            int preLoadRef = state.GetMetaReference(typeof(UnityEngine.Rigidbody));
            state.EndPreModule(L, preLoadRef);
            return 1;
        }
        catch (Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }
#endif
}

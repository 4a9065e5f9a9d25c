/*
 * Installs every bundle that shares one tag by moving through three states. Prepare caches the
 * asset manager and counts the tag's bundles, Install starts the load, and IsDone and GetProgress
 * then poll the manager's loading count. Install returns false, and IsDone and GetProgress report
 * nothing, until the step before has succeeded.
 */
using UnityEngine;

public class OBMEREX_AssetInstaller
{
	enum State
	{
		Init,
		Prepare,
		Install,
	}
	
	State m_state;
	OBMEREX_AssetManager m_assetManager;
	string m_installTag;
	int m_installBundleCount;
	
	public OBMEREX_AssetInstaller()
	{
		m_state = State.Init;
		m_installBundleCount = 0;
	}
	
	public bool Prepare(string a_tag)
	{
		m_assetManager = OBMEREX_SingletonMonoBehaviour<OBMEREX_AssetManager>.Instance;
		if(m_assetManager == null || !m_assetManager.IsReady()){
			return false;
		}
		
		m_installTag = a_tag;
		m_installBundleCount = m_assetManager.CountInstallBundle(m_installTag);
		m_state = State.Prepare;
		return true;
	}
	
	public bool Install()
	{
		if(m_state != State.Prepare){
			return false;
		}
		
		m_assetManager.InstallBundle(m_installTag);
		m_state = State.Install;
		return true;
	}
	
	public bool IsDone()
	{
		if(m_state != State.Install){
			return false;
		}
		return (m_assetManager.GetLoadingBundleCount() == 0);
	}
	
	public float GetProgress()
	{
		if(m_state != State.Install){
			return 0f;
		}
		int loadingBundleCount = m_assetManager.GetLoadingBundleCount();
		if(loadingBundleCount > 0){
			float currentLoadingBundleProgress = m_assetManager.GetCurrentLoadingBundleProgress();
			// Progress is the finished bundles plus the fraction of the current one, over the
			// total: with 4 bundles, 2 still loading and the current one at 0.5, progress is (4 -
			// 2 + 0.5) / 4 = 0.625.
			return (m_installBundleCount - loadingBundleCount + currentLoadingBundleProgress) / m_installBundleCount;
		}else{
			return 1;
		}
	}
}

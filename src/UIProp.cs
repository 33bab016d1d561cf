/*
 * Shows one prop entry in the UI. Show stores the local data, looks up the prop's config by its
 * Id, and only when both exist does it activate the object and fill in the icon, the localized
 * name and the count, in that order. SetPropName and SetCount read the fields Show sets, so they
 * must run after it.
 */
using UnityEngine;
using WordTown.Data;
using WordTown.Manager;

public class UIProp : MonoBehaviour
{
    public Transform iconRoot;
    public UnityEngine.UI.Text propName;
    public UnityEngine.UI.Text count;
    public string countFormat;

    private PropLocalData mPropLocalData;
    private SQLite3TableDataTmp.PropConfig mPropConfig;
    /// <summary>
    /// The spawned icon instance under iconRoot. It is destroyed before a new one is made, so
    /// repeated Show calls do not stack icons.
    /// </summary>
    private GameObject mIcon;

    public void Show(PropLocalData InPropLocalData)
    {
        mPropLocalData = InPropLocalData;
        // On null data or a missing config, Show returns before SetActive, so the object keeps its
        // current active state.
        if (mPropLocalData == null)
        {
            ThirdParty.Debug.Log.Error("Param is Null!");
            return;
        }

        mPropConfig = WordTown.Manager.DataManager.Instance.SelectConfigById<SQLite3TableDataTmp.PropConfig>(mPropLocalData.Id, true);
        if (mPropConfig == null)
        {
            ThirdParty.Debug.Log.Error("DataManager.Instance.SelectById<PropConfig>() return null, PropID: " + mPropLocalData.Id);
            return;
        }

        gameObject.SetActive(true);
        SetIcon();
        SetPropName();
        SetCount();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    private void SetIcon()
    {
        if (iconRoot == null)
        {
            return;
        }

        if (mIcon != null)
        {
            Destroy(mIcon);
        }

        // The prefab path ends with the prop Id, so Id 12 loads "UI/Prefabs/Prop/12".
        var iconPrefab = WordTown.ResourcesAPI.ResourcesManager.Instance.Load<GameObject>("UI/Prefabs/Prop/" + mPropLocalData.Id);
        if(iconPrefab == null)
        {
            ThirdParty.Debug.Log.Error("Load Icon faild! ID: " + mPropLocalData.Id);
            return;
        }
        mIcon = GameObject.Instantiate(iconPrefab, iconRoot);

    }

    private void SetPropName()
	{
        if (propName != null)
        {
            var nameConfig = WordTown.Manager.DataManager.Instance.SelectConfigById<SQLite3TableDataTmp.DescribeConfigEN>(mPropConfig.NameId, true);
            if (nameConfig == null)
            {
                ThirdParty.Debug.Log.Error("DataManager.Instance.SelectById<DescribeConfigEN> return null! ID: " + mPropConfig.NameId);
                return;
            }
            propName.text = nameConfig.Describe;
        }
    }

    void SetCount()
    {
        if (count != null)
        {
            // Without a countFormat the raw number is shown; otherwise the count is passed to
            // CommonMethod.GetText along with the format.
            if(string.IsNullOrEmpty(countFormat))
                count.text = mPropLocalData.Count.ToString();
            else count.text = CommonMethod.GetText(countFormat, mPropLocalData.Count);
        }
    }
}

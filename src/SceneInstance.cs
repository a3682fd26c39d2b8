using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneInstance : MonoBehaviour
{
    [SerializeField]
    private SceneEnum.SceneId SceneId;
    
    public GameObject copyright;

    private void Awake()
    {
        //只有第一个场景需要调用这个
        if (SceneManager.GetActiveScene().buildIndex == 0)
        {
            BuildSetting.Instance.IsShowCopyrightEvent += ChangeCopyright;//查询有没有信息
            GarbageCodeInterface.Instance.Next();//垃圾代码
            ADInterface.Instance.Init();//初始化广告
        }
    }


    private void OnDestroy()
    {
        // Unsubscribing in every scene is harmless where nothing was subscribed.
        BuildSetting.Instance.IsShowCopyrightEvent -= ChangeCopyright;
    }

    private void ChangeCopyright(bool is_show)
    {
        copyright.SetActive(is_show);
    }

    private void Start()
    {

        if (SceneManager.GetActiveScene().buildIndex == 0)
        {
            copyright.SetActive(BuildSetting.Instance.showCompanyInfo);
            // Invoke finds Loading by its name string.
            Invoke("Loading", 2);
        }
        else
        {
            Invoke("Loading", 0);
        }
    }

    private void Loading()
    {
        LoadingManagerExtension.ExecuteLoading(SceneId);
    }
}

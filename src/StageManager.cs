using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;


public class StageManager : SwiperManagerBase
{
    [SerializeField] private Button btnGo;
    [SerializeField] private Text btnGoText;
    [SerializeField] private Text title;
    [SerializeField] private Image background;

    // 싱글톤용 스테이지매니저 인스턴스
    static StageManager instance = null;

    // 프로퍼티
    public static StageManager Instance { get { return instance; } }

    // 씬 시작시 무조건 실행되는 곳, 분기점
    private void Awake()
    {
        // 싱글톤 판별
        if (instance == null)
        {
            instance = this;
            items = new SwiperListBase[Map.CurrentMap.Stages.Count];
            // 초기화
            this.Init();
            // 선택된 스토리의 가장 마지막 플레이 가능 스테이지칸으로 이동 (스와이퍼매니저)
            Go(Map.CurrentMap.CurrentStageIndex);
            // 버튼을 기존 다른 리스너가 끼어들지 못하게 미리 정리하고
            btnGo.onClick.RemoveAllListeners();
            // 버튼에 새 리스너를 추가한다
            btnGo.onClick.AddListener(StartLevel);
            background.color = Map.CurrentMap.Color;
            title.text = Map.CurrentMap.Name;
            // bgm 변경
            GameManager.Instance.BgmNormal();
        }
    }


   // 잠긴 스테이지 확인하여 버튼 활성화 비활성화
   protected override void Select(SwiperListBase curScript)
    {
        if (curScript.Index > Map.CurrentMap.CurrentStage.Index)
        {
            btnGo.interactable = false;
            btnGoText.gameObject.SetActive(false);
        }
        else
        {
            btnGo.interactable = true;
            btnGoText.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 스테이지매니저 시작
    /// </summary>
    void StartLevel()
    {
        // 선택된 스테이지 정보를 동기화(스와이퍼매니저)하고 게임시작
        // 선택한 스테이지를 기억하게함
        Map.CurrentMap.CurrentStageIndex = currentIndex;
        // 스테이지시작
        GameManager.Instance.StartStory();

    }

    protected override void SwiperListInit(SwiperListBase ToInit, int data)
    {
        ToInit.Init(data);
        ToInit.GetComponent<Text>().text = "" + data;
    }

    protected override void Update()
    {
        base.Update();

        // 임시 키입력
        if (Input.GetKey(KeyCode.Escape))
        {
            SceneManager.LoadScene("Story");
        }

        // 버튼 활성화/비활성화
        if (IsMoving)
        {
            btnGo.gameObject.SetActive(false);
        }
        else
        {
            btnGo.gameObject.SetActive(true);
        }
        
    }
}

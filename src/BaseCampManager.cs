/*
 * Holds the ownership of every camp in campDir and answers questions about which camps are at the
 * front or the rear of each side. Start collects the child BaseCamp components. On game start,
 * each camp's Init receives campDir at the same array index, so the child order must match the
 * numeric names. Each camp's SetDirection raises an event that writes the new owner back into
 * campDir and may send side A forward. Static wrappers let camps query the single Instance and
 * return defaults when it is absent.
 */
using UnityEngine;

public class BaseCampManager : MonoBehaviour {
    public static BaseCampManager Instance;
    public GameObject campTextPref;
    /// <summary>
    /// Index i holds the owner of the camp named i + 1: 1 for A, -1 for B, 0 for free.
    /// </summary>
    public int[] campDir;//0自由，1A，-1B

    private BaseCamp[] campArr;
    public int totalCount
    {
        get { return campArr.Length; }
    }
    //划分为两个阵营的AI 
    private BaseAI m_BaseAI;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // Uses the order of the children, not their names, so campArr[i] is matched with
        // campDir[i].
        campArr = gameObject.GetComponentsInChildren<BaseCamp>();
    }

    void OnEnable()
    {
        GameManager.OnGameStart += GameManager_OnGameStart;
        BaseCamp.OnCampDirectionReset += BaseCamp_OnCampDirectionReset;
    }

    void BaseCamp_OnCampDirectionReset(BaseCamp camp, int dir)
    {
        // Camp names must parse as integers; the name becomes the campId used for indexing.
        CampResetDirection(int.Parse(camp.name), dir);
    }

    void GameManager_OnGameStart()
    {
        for (int i = 0; i < campArr.Length; i++)
        {
            campArr[i].Init(campDir[i]);
        }
    }

    void OnDisable()
    {
        GameManager.OnGameStart -= GameManager_OnGameStart;
        BaseCamp.OnCampDirectionReset -= BaseCamp_OnCampDirectionReset;
    }

    void OnDestroy()
    {
        Instance = null;
    }

    public TextMesh GetRebuildText()
    {
        return ObjectPoolManager.createPooled(campTextPref).GetComponent<TextMesh>();
    }

    public int GetCampACount()
    {
        int count = 0;
        // These counts read each camp's own direction field, not campDir.
        for (int i = 1; i <= campArr.Length; i++)
        {
            if (campArr[i - 1].direction == 1)
            {
                count++;
            }
        }
        return count;
    }

    public int GetCampBCount()
    {
        int count = 0;
        for (int i = 1; i <= campArr.Length; i++)
        {
            if (campArr[i - 1].direction == -1)
            {
                count++;
            }
        }
        return count;
    }

    //Static
    public static bool IsTheFirstCamp_STATIC(int campId, int dir)
    {
        if(Instance == null) { return false; }
        return Instance.IsTheFirstCamp(campId, dir);
    }

    public static bool IsTheNearestCamp_STATIC(int campId, int dir)
    {
        if (Instance == null) { return false; }
        return Instance.IsTheNearestCamp(campId, dir);
    }

    public static int GetCampDirection(int campId)
    {
        if(Instance == null) { return 0; }
        // A campId of 0 would read index -1, so callers must pass 1 or higher.
        return Instance.campDir[campId - 1];
    }

    public Transform GetTeamBFrontCamp()
    {
        // Side B's front camp is the lowest-numbered camp marked -1 that exists as a child of this
        // object.
        for (int i = 1; i <= campArr.Length; ++i)
        {
            if (campDir[i - 1] == -1)
            {
                Transform camp = transform.Find(i + string.Empty);
                if (camp != null)
                {
                    return camp;
                }
            }
        }
        return null;
    }

    public Transform GetTeamAFrontCamp()
    {
        // Side A's front camp is the highest-numbered camp marked 1.
        for (int i = campArr.Length; i >= 1; --i)
        {
            if (campDir[i - 1] == 1)
            {
                Transform camp = transform.Find(i + string.Empty);
                if (camp != null)
                {
                    return camp;
                }
            }
        }
        return null;
    }

    public void CampResetDirection(int campId, int dir)
    {
        campDir[campId - 1] = dir;
        // When side A takes what is now its front camp, TeamA is told to move its members out.
        if (dir == 1 && IsTheFirstCamp(campId, dir))
        {
            TeamA.Instance.TeamAMemeberGoOutCamp();
        }
    }

    public bool IsTheFirstCamp(int campId, int dir)
    { 
        if(dir == 0) { return false; }
        bool result = false;
        //检查所有的basecamp,是否出现了相同方向的
        if (dir == 1)
        {
            // For A, "first" is the highest index marked 1. With campDir {1,1,0,-1,-1}, that is
            // campId 2, while B's first camp is campId 4.
            for (int i = campDir.Length - 1; i >= 0; --i)
            {
                if (campDir[i] == 1)
                {
                    result = (i == campId - 1);
                    break;
                }
            }
        }
        else if (dir == -1)
        {
            for (int i = 0; i < campDir.Length; ++i)
            {
                if (campDir[i] == -1)
                {
                    result = (i == campId - 1);
                    break;
                }
            }            
        }

        return result;
    }

    public bool IsTheNearestCamp(int campId, int dir)
    {
        if(dir == 0) { return false; }
        bool result = false;

        if (dir == 1)
        {
            // "Nearest" mirrors "first": in {1,1,0,-1,-1}, A's nearest camp is campId 1 and B's is
            // campId 5.
            for (int i = 0; i < campDir.Length; i++)
            {
                if (campDir[i] == dir)
                {
                    result = (i == campId - 1);
                    break;
                }
            }
        }
        else
        {
            for (int i = campDir.Length - 1; i >= 0; i--)
            {
                if (campDir[i] == dir)
                {
                    result = (i == campId - 1);
                    break;
                }
            }
        }
        return result;
    }
}

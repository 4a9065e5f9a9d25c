/*
 * On Start, passes each prefab in m_TouchLimitObjectPrefabs to the TouchLimitManager instance in
 * array order, then destroys its own GameObject; if there is no manager, it returns and stays
 * alive.
 */
using UnityEngine;

public class TouchLimitObjectRegister : MonoBehaviour
{
    [SerializeField]
    private GameObject[] m_TouchLimitObjectPrefabs;

    // Use this for initialization
    void Start()
    {
        if (TouchLimitManager.Instance == null)
        {
            return;
        }

        if (m_TouchLimitObjectPrefabs != null)
        {
            foreach (GameObject prefab in m_TouchLimitObjectPrefabs)
            {
                TouchLimitManager.Instance.AddSpecifiedTouchLimitObject(prefab);
            }
        }

        Destroy(this.gameObject);
    }
}

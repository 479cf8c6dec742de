/*
 * Rebuilds the unlock list at Start by clearing existing children and then adding one UnlockRow
 * for each sweet that must be unlocked.
 */
using UnityEngine;

public class UnlockTable : MonoBehaviour
{
    public GameObject RowPrefab;


    private void Start()
    {
        // すべて削除
        foreach(Transform child in transform)
        {
            // Destroy is deferred to the end of the frame, so the loop over children is not
            // disturbed.
            GameObject.Destroy(child.gameObject);
        }
        // 生成
        for(int i = 0; i<LevelingData.Instance.sweetDatas.datas.Count; ++i)
        {
            if (LevelingData.Instance.sweetDatas.datas[i].unlockOrderFaceId == 0 && 
                LevelingData.Instance.sweetDatas.datas[i].unlockOrderNum == 0) continue; // 最初から手に入るあまあまは非表示

            GameObject obj = GameObject.Instantiate(RowPrefab);
            // Row is set here, before the row's Start runs and reads it.
            obj.GetComponent<UnlockRow>().Row = i;
            obj.transform.SetParent(transform);
        }
    }

}

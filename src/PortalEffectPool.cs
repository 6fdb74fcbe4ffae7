/*
 * Wraps the GameObject pool obtained under the "portals" key, activating objects when they are
 * taken and deactivating them when recycled, and hands that pool out through GetPool.
 */
using UnityEngine;
class PortalEffectPool
{
    private HObjectPool<GameObject> pools;

    public PortalEffectPool()
    {
        pools = BerryObjectPool.GetAndCreateObjectPool<GameObject>("portals");
        pools.SetOnGetEvent(OnGetEffect);
        pools.SetOnRecycleEvent(OnRecyleEffect);
    }

    private void OnGetEffect(GameObject obj)
    {
        obj.SetActive(true);
    }

    private void OnRecyleEffect(GameObject obj)
    {
        obj.SetActive(false);
    }

    public HObjectPool<GameObject> GetPool()
    {
        return pools;
    }
}

using UnityEngine;

// Scatters fragments from the fragment pool where it stands.
public class GenFragment : MonoBehaviour
{
	[SerializeField]
	private int count = 3;

	public void gen()
	{
		for (int i = 0; i < count; i++)
		{
			PoolableObject fragment = ObjectPoolManager.Instance.fragmentPool.PopObject();
			fragment.transform.position = transform.position;
		}
	}
}

/*
 * Config asset holding one serialized IConfigData value of type T, exposed read-only through Data.
 */
using UnityEngine;

namespace HitMasters3D.Model
{
	public class ConfigDataSO<T> : SingletonScriptableObject<ConfigDataSO<T>> where T : IConfigData
	{
		[SerializeField]
		protected T _data;
		public T Data => _data;
	}
}

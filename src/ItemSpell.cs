/*
 * Fires bullets from a pool. Awake fills the pool with countBullets bullets made from
 * prefabBullet. Shoot moves the first pooled bullet, or a new one when the pool is empty, into the
 * live list and activates it. Each bullet's callback returns it to the pool and passes the result
 * on through CallBackFinish.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ItemSpell : MonoBehaviour {
	Chars _charID;
	public Spells spellID;
	public bool isEnemy;
	public GameObject prefabBullet;
	public float power;
	public int countBullets;
	public float bulletInterval;
	List<ItemBullet> _arrayLib;
	List<ItemBullet> _arrayLive;
	public System.Action<BulletCallBack, ItemBullet> CallBackFinish;

	void Awake() {
		Init();
	}

	public void Init() {
		_arrayLive = new List<ItemBullet>();
		_arrayLib = new List<ItemBullet>();
		for ( int i = 0; i < countBullets; i ++ ) {
			var item = CreateBullet();
			_arrayLib.Add(item);
			
		}
	}

	public void SetCharID(Chars charID) {
		_charID = charID;
	}

	ItemBullet CreateBullet() {
		// Bullets are children of the spell and are hooked to CallBackBullet once, when created.
		GameObject bulletCreated = Instantiate(prefabBullet, transform);
		bulletCreated.transform.position = Vector3.zero;
		ItemBullet item = bulletCreated.GetComponent<ItemBullet>();
		item.callBackBullet += CallBackBullet;
		return item;
	}

	public void Shoot(float angle, Vector3 vec3) {
		ItemBullet item;
		if ( 0 < _arrayLib.Count ) {
			item = _arrayLib[0];
			_arrayLib.RemoveAt(0);
		} else {
			item = CreateBullet();
		}
		_arrayLive.Add(item);
		item.SetCharID(_charID);
		item.Activate(angle, power, vec3, spellID, isEnemy);
	}

	public void CallBackBullet(BulletCallBack v, ItemBullet itemBullet) {
		_arrayLive.Remove(itemBullet);
		_arrayLib.Add(itemBullet);
		if ( CallBackFinish != null ) {
			CallBackFinish(v, itemBullet);
		}
	}
}

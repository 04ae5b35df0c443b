/*
 * Lazily created singleton holding three on/off settings: magic effects, music and sound effects.
 * They are stored as a three-byte record through DataManager. The first GetInstance reads the
 * record, and any length other than three resets all three to true and writes that back. Every
 * setter rewrites the whole record at once.
 */
using UnityEngine;
using System;

public class SettingManager  {
	private static SettingManager	_instance;
	private SettingManager(){
		_instance = this;
		Init ();
	}
	
	public static SettingManager GetInstance(){
		if(_instance == null){
			_instance = new SettingManager();
		}
		return _instance;
	}
    private void InitDefault() {
		_magicEffectEnable = true;
        _bgmEnable = true;
		_seEnable = true;
	}
	
	private bool _magicEffectEnable;
	private bool _bgmEnable;
	private bool _seEnable;
	
	/*record name*/
	private const string RECORD_NAME = "SettingRecord";
	/*record length*/
	private const int RECORD_LEN = 3;
	
	private void Init(){
		ParseRecord(DataManager.loadRecord(RECORD_NAME));
	}
	
	/// <summary>
	/// One byte per flag in a fixed order: magic effect, music, sound effect. With music off the
	/// bytes are 1, 0, 1.
	/// </summary>
	private void ParseRecord(byte[] data){
		if(data.Length == 0 || data.Length != RECORD_LEN){
			InitDefault();
			Flush ();
			return;
		}
		_magicEffectEnable = BitConverter.ToBoolean(data, 0);	
		_bgmEnable = BitConverter.ToBoolean(data, 1);
		_seEnable = BitConverter.ToBoolean(data, 2);
	}

	public void Flush(){
		byte[] record = new byte[ RECORD_LEN ];
		// BitConverter.GetBytes on a bool yields one byte, 1 or 0, which is copied into its slot.
		BufferTool.CopyMemory(record, 0, BitConverter.GetBytes(_magicEffectEnable), 0, 1);
		BufferTool.CopyMemory(record, 1, BitConverter.GetBytes(_bgmEnable), 0, 1);
		BufferTool.CopyMemory(record, 2, BitConverter.GetBytes(_seEnable), 0, 1);
		DataManager.saveRecord(RECORD_NAME, record);
		Debug.Log("Setting data Flush:" + _magicEffectEnable + "," + _bgmEnable + "," + _seEnable);
	}
	
	public bool IsMagicEffectEnable(){
		return _magicEffectEnable;
	}
	
	public bool IsBGMEnable(){
		return _bgmEnable;
	}
	
	public bool IsSEEnable(){
		return _seEnable;
	}
	
	public void SetMagicEffectEnable(bool enable){
		_magicEffectEnable = enable;
		Flush();
	}
	
	public void SetBGMEnable(bool enable){
		_bgmEnable = enable;
		Flush();
	}
	
	public void SetSEEnable(bool enable){
		_seEnable = enable;
		Flush();
	}
}

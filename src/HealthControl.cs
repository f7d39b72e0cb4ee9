/*
 * Drives a HealthBarUI from raw health values. Init parents the bar to a root at an offset and
 * stores the full value; ResetValue turns a value into a fraction of it and colours the bar.
 * Visibility is carried by the colour's alpha, so Hide only changes alpha and reapplies the
 * current value.
 */
using UnityEngine;

public class HealthControl : MonoBehaviour 
{
	private float fullValue;	//总的血量
	
	HealthBarUI _bar;
	
	Color color;
	Transform _transform;
	Vector2 offSet;
	float alpha;
	
	int offsetX;
	int offsetY;
	
	float curValue;
	
	public bool IsHide()
	{
		if( alpha == 0 )
			return true;
		else
			return false;
	}
	
	public void Hide( bool _isHide )
	{
		if( _isHide )
			alpha = 0;
		else
			alpha = 1;
		
		ResetValue( curValue );
	}
	
	//重新设置数值显示
	public void ResetValue( float _value )
	{
		curValue = _value;
		// Zero or negative values show an empty bar instead of a negative fraction.
		if( _value > 0 )
			_bar.Value = _value / fullValue;
		else
			_bar.Value = 0;
		
		// Colour bands by fraction: 0.25 or less is red, up to 0.5 is yellow, and above that is
		// green; e.g. 30 of 100 gives 0.3, which is yellow.
		if( _bar.Value <= 0.25 )
		{
			color = new Color( 1, 0, 0, alpha );
			_bar.SetColor( color );
		}
		else if( _bar.Value <= 0.5 )
		{
			color = new Color( 1, 1, 0, alpha );
			_bar.SetColor( color );
		}
		else
		{
			color = new Color( 0, 1, 0, alpha );
			_bar.SetColor( color );
		}
	}
	
	public void SetFullValue( float _fullValue )
	{
		fullValue = _fullValue;
	}
	
	public void Init( float _fullValue, Transform _root, Vector2 _offSet )
	{
		offSet = _offSet;
		alpha = 0;
		fullValue = _fullValue;
		curValue = fullValue;
		
		_bar = GetComponent<HealthBarUI>();
		color = new Color( 0, 1, 0, alpha );
		_bar.SetColor( color );
		
		_bar.Value = 1;
		
		_transform = transform;
		_transform.parent = _root;
		_transform.localPosition = new Vector3( offSet.x, offSet.y, 0 );
		_transform.localRotation = Quaternion.identity;
	}
	
	public void InnerDestroy()
	{
		_transform.parent = null;
		ObjectPoolManager.destroyPooled(gameObject);
		transform.localScale = Vector3.one;
	}
}

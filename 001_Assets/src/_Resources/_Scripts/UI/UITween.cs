/*
 * Animates properties of a UIContainer through repeated update calls, which return true once the
 * tween has finished. Each constructor records the target, the duration and a start time of
 * Time.time plus the delay. It also turns each parameter table into a small Array record holding
 * the target kind, the target value, the start value read from the container, and the distance.
 * update adds up elapsed time, eases the fraction with the chosen style, and writes start plus
 * distance times fraction into x, y, alpha, scale, rotation or width; kind 5 instead follows a
 * Catmull-Rom path through listed points. When it finishes it calls the finish callback, snaps
 * values through setToFinish and releases its references.
 */
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang;
using System.Collections;

//--------------------------------------------------------------
// Tween像の動きをつけるクラス
//--------------------------------------------------------------
/// <summary>
/// テーウィンクラス
/// </summary>
[System.Serializable]//追加
public class UITween
{

	#region Object ReWriter Const Variable
	/// <summary>
	/// Slot indices used inside every per-parameter record.
	/// </summary>
	private int TARGET_VAR = 0;
	private int TARGET_VAL = 1;
	private int START_VAL = 2;
	private int DISTANCE = 3;
	#endregion

	//onFinish時に呼び出すメソッド //
	private Boo.Lang.ICallable m_onFinish;
    //tweenを行う対象
    private UIContainer m_target;
    //持続時間
    private float m_duration;

    private float m_startTime, m_endTime;
    //経過時間
    private float m_time;

    /// <summary>
    /// Easing style code. 0, the default, is linear; codes without a case, such as 6, also leave
    /// the fraction unchanged.
    /// </summary>
    private int m_tweenStyle;

    /// <summary>
    /// Holds one Array per parameter, indexed by TARGET_VAR, TARGET_VAL, START_VAL and DISTANCE.
    /// </summary>
    private Array m_tweenData;//tweenするデータ

    /// <summary>
    /// Scratch point reused by tweenPosition to receive each spline result.
    /// </summary>
    private Vector2D m_vector2;

    //tween開始地点
    private float m_startPos;
    //開始値と終了値の距離
    private float m_distance;//終了値と始了値の距離

	//behaviorによっていじられる値。
    private int m_targetVar;
    private float m_targetValue;


    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="p_target">対象UIオブジェクト</param>
    /// <param name="p_duration">持続時間</param>
    /// <param name="p_delay">時間差</param>
    /// <param name="p_params">パラメーター</param>
    #region Object Reweite Init
	private bool isInit = false;
	#endregion
    public UITween(UIContainer p_target, float p_duration, float p_delay, Array p_params)
    {
		#region Object ReWriter Init
		// The chained constructors call this one first, so isInit is already true when their own
		// copies of this block are reached.
		if( !isInit )
		{
			TARGET_VAL = 1;
			START_VAL = 2;
			DISTANCE = 3;
			m_vector2 = new Vector2D();
			
			isInit = true;
		}
		#endregion


        m_target = p_target;

        m_duration = p_duration;
        // The delay is applied by moving the start time later; update does nothing until Time.time
        // reaches it.
        m_startTime = Time.time + p_delay;

        m_time = 0;

        m_tweenData = new Array();
		
		for( int i = 0 ; i < p_params.length; i++ )
		{
			float l_startVal = 0;

			Hashtable l_param = p_params[ i ] as Hashtable;

			// Kind codes: 0 x, 1 y, 2 alpha, 3 scale, 4 rotation, 5 position path, 6 width.
			int target = System.Convert.ToInt32(l_param["target"]);
			
			Array l_data = new Array();
			
			switch(target)
			{
				
				//Position
				case 5:
					// Kind 5 stores the current position as START_VAL and the raw point list as
					// TARGET_VAL; that list must be an Array of Vector2 values, because tweenPoint
					// casts each entry.
					Vector2 l_origPos = Vector2.zero;
					
					l_origPos.x = m_target.x;
					l_origPos.y = m_target.y;
					
					l_data[TARGET_VAR] = target;
					l_data[START_VAL] = l_origPos;
                    l_data[TARGET_VAL] = l_param[ "value" ] as Array;
					
					break;
					
				default :
                
                    //Value から VAL　に変更 (Ver2.3)
					float l_value = UnityBuiltins.parseFloat(l_param[ "value" ].ToString());
					l_data[TARGET_VAR] = target;
					l_data[TARGET_VAL] = l_value;

					// Start values are read here, at construction rather than when the delay ends.
					switch(target)
					{
						case 0:
							l_startVal = m_target.x;
							break;

						case 1:
							l_startVal = m_target.y;
							break;

						case 2:
							l_startVal = m_target.alpha;
							break;

						case 3:
							l_startVal = m_target.scale;
							break;

						case 4:
							l_startVal = m_target.rotation;
							break;

                        case 6:
                            l_startVal = m_target.width;
                            break;
					}
					
					// Example: a target x of 100 with value 40 stores a distance of -60, so a
					// fraction of 0.5 places x at 70.
					l_data[DISTANCE] = l_value - l_startVal;
					l_data[START_VAL] = l_startVal;
					
					break;
			}

			m_tweenData.push( l_data );
		}

    }
	
	/// <summary>
	/// 【オーバーロード】ここからTween
	/// （イージングスタイル変更　バージョン）
	/// </summary>
	/// <param name='p_target'>対象のUIContainer要素</param>
	/// <param name='p_delay'>遅延時間</param>
	/// <param name='p_duration'>持続時間</param>
	/// <param name='p_params'>TweenParameter Array</param>
	/// <param name='p_style'>イージングスタイル</param>
	public UITween(UIContainer p_target, float p_duration, float p_delay, Array p_params,int p_style) : this(p_target,p_duration,p_delay,p_params)
	{
		#region Object ReWriter Init
		if( !isInit )
		{
			TARGET_VAL = 1;
			START_VAL = 2;
			DISTANCE = 3;
			m_vector2 = new Vector2D();
			
			isInit = true;
		}
		#endregion

		m_tweenStyle = p_style;
	}

    /// <summary>
    /// 【オーバーロード】ここからTween
    /// （終了地点での処理を記述できる　バージョン）
    /// </summary>
    /// <param name='p_target'>対象のUIContainer要素</param>
    /// <param name='p_delay'>遅延時間</param>
    /// <param name='p_duration'>持続時間</param>
    /// <param name='p_params'>TweenParameter Array</param>
    /// <param name='p_function'>遅延終了後、処理を行うメソッドへの参照</param>
    public UITween(UIContainer p_target, float p_duration, float p_delay, Array p_params, ICallable p_function) : this(p_target,p_duration,p_delay,p_params)
    {
		#region Object ReWriter Init
		if( !isInit )
		{
			TARGET_VAL = 1;
			START_VAL = 2;
			DISTANCE = 3;
			m_vector2 = new Vector2D();
			
			isInit = true;
		}
		#endregion
		
        m_onFinish = p_function;
    }
	
	/// <summary>
	/// 【オーバーロード】ここからTween
	/// （終了地点での処理を記述できる　＆　イージングスタイル変更　バージョン）
	/// </summary>
	/// <param name='p_target'>対象のUIContainer要素</param>
	/// <param name='p_delay'>遅延時間</param>
	/// <param name='p_duration'>持続時間</param>
	/// <param name='p_params'>TweenParameter Array</param>
	/// <param name='p_function'>遅延終了後、処理を行うメソッドへの参照</param>
	/// <param name='p_style'>イージングスタイル</param>
	public UITween(UIContainer p_target, float p_duration, float p_delay, Array p_params, ICallable p_function,int p_style) : this(p_target,p_duration,p_delay,p_params,p_function)
	{
		#region Object ReWriter Init
		if( !isInit )
		{
			TARGET_VAL = 1;
			START_VAL = 2;
			DISTANCE = 3;
			m_vector2 = new Vector2D();
			
			isInit = true;
		}
		#endregion
		
		m_tweenStyle = p_style;
	}

    /// <summary>
    /// 更新処理担当メソッド
    /// </summary>
    /// <param name='p_delta'>Autoサイクル</param>
    public virtual bool update(float p_delta)
    {

        // Before the start time the call returns false and changes nothing.
        if (Time.time >= m_startTime)
        {
            // Elapsed time grows by the caller's p_delta, not by Time.time, so the delta the
            // caller passes sets the pace.
            m_time += p_delta;
			
			//設定時間を終えた時は、終了時処理を行い、tweenを終了する
            if (m_time > m_duration)
            {

                //終了処理
                if (null != m_onFinish)
                {
                    // The finish callback runs before setToFinish, so it sees the last frame's
                    // values, and it receives the container as its only argument.
                    m_onFinish.Call(new object[]{ m_target });
                }
                
                setToFinish();

                // After destroy the tween holds no target and no data, so callers must drop it
                // once update returns true and not call update again.
                destroy();

                return true;
            }


            // Example: a duration of 2 with 0.5 elapsed gives 0.25; style 1 turns that into 0.0625
            // and style 2 into 0.4375.
            var l_percentage = m_time / m_duration;

			//イージング係数
            switch (m_tweenStyle)
            {
                case 0://リニア
                    break;

				//二次関数型
                case 1:
                    l_percentage *= l_percentage;
                    break;
				
                case 2:
                    l_percentage = l_percentage * (l_percentage - 2) * (-1);
                    break;

                case 3:
                    l_percentage = (1 - l_percentage) * (1 - l_percentage);
                    break;

                case 4:
                    l_percentage = (1 - l_percentage) * (1 - l_percentage - 2) * (-1);
                    break;

                case 5:
                    // Two quadratic halves that meet at 0.5: for example 0.25 maps to 0.125 and
                    // 0.75 maps to 0.875.
                    if (l_percentage < 0.5f)
                    {
                        l_percentage = 2 * l_percentage * l_percentage;
                    }
                    else
                    {
                        l_percentage = -1 + (4 - 2 * l_percentage) * l_percentage;
                    }
                    break;


				//3次関数型
                case 7:
                    l_percentage = l_percentage * l_percentage * l_percentage;
                    break;
				
                case 8:
                    l_percentage = 1 - l_percentage;
                    l_percentage = 1 - l_percentage * l_percentage * l_percentage;
                    break;

                case 11:
                    // Rises to 1.125 at 0.75 and comes back to 1 at the end.
                    l_percentage = -2 * l_percentage * l_percentage + 3 * l_percentage;
                    break;

                case 9://for iOS Builtin function
                    l_percentage = l_percentage * l_percentage * l_percentage * l_percentage;
                    break;
                    
                case 10://for iOS Builtin function
                    l_percentage = 1 - l_percentage;
                    l_percentage = 1 - l_percentage * l_percentage * l_percentage * l_percentage;
                    break;

				//反射系
                case 12:
                    // Piecewise parabolas. Example: 0.5 falls in the second band, and 0.5 minus
                    // 0.5455 is -0.0455, which squared, multiplied by 7.5625 and added to 0.75
                    // gives about 0.766.
                    if (l_percentage < (1 / 2.75f))
                    {
                        l_percentage = 7.5625f * l_percentage * l_percentage;
                    }
                    else if (l_percentage < (2 / 2.75f))
                    {
                        l_percentage -= (1.5f / 2.75f);
                        l_percentage = 7.5625f * l_percentage * l_percentage + .75f;
                    }
                    else if (l_percentage < (2.5f / 2.75f))
                    {
                        l_percentage -= (2.25f / 2.75f);
                        l_percentage = 7.5625f * l_percentage * l_percentage + .9375f;
                    }
                    else
                    {
                        l_percentage -= (2.625f / 2.75f);
                        l_percentage = 7.5625f * l_percentage * l_percentage + .984375f;
                    }
                    break;
            }
			
			//指定秒数を超えたらtween終了
            if (m_time >= m_duration)
                l_percentage = 1;

            //イージング係数を与える
            for (int i = 0; i < m_tweenData.length; i++)
            {
                Array l_data = m_tweenData[i] as Array;
                // The kind is read back by parsing its string form, because records hold untyped
                // values.
                int target = UnityBuiltins.parseInt(l_data[TARGET_VAR].ToString());
				
				//情報の取得 
				//Object ReWrite化 (Ver2.3)
				
                switch(target)
                {
					//Position
					case 5:
						// Kind 5 is handled only here; its record holds a point list, not a
						// distance.
						if( ( null != l_data ) && l_data.length > 0 )
						{
							tweenPosition(l_data,l_percentage);
						}
						break;
					
					default:
						
						//始点
						float l_startValue = UnityBuiltins.parseFloat(l_data[START_VAL].ToString());
						//距離
						float l_distance = UnityBuiltins.parseFloat(l_data[DISTANCE].ToString());
						//差分
						float l_dV = l_startValue + l_distance * l_percentage;
						
						switch(target)
						{
							case 0:
								m_target.x = l_dV;
								break;

							case 1:
								m_target.y = l_dV;
								break;

							case 2:
								m_target.alpha = l_dV;
								break;

							case 3:
								m_target.scale = l_dV;
								break;

							case 4:
								m_target.rotation = l_dV;
								break;
							
							//Position
							case 5:
								tweenPosition(l_data,l_percentage);
								break;
							
                            case 6:
                                m_target.width = l_dV;
                                break;
						}
						break;
                }
            }

            return false;
        }

        return false;
    }

    /// <summary>
    /// 終了時に参照を初期化
    /// </summary>
    private void setToFinish()
    {
        // Re-runs the easing with a fraction of 1 and writes the result for each record. For a
        // linear tween from 100 toward 40, this leaves x at exactly 40.
        for (int i = 0; i < m_tweenData.length; i++)
        {
            Array l_data = m_tweenData[i] as Array;
            int target = UnityBuiltins.parseInt(l_data[TARGET_VAR].ToString());
            float l_percentage = 1.0f;
			
			switch(target)
			{
				//Position
				case 5:
					//中途半端な値だとくらくらするので、終了時には移動値はもう完璧に、0.9999値追加 (2013/5/15)
					if( ( null != l_data ) && l_data.length > 0 )
					{
						// Example: with 5 points, 0.9999 gives t_ 3.9996, which is the last
						// segment at t 0.9996, just short of the final point.
						tweenPosition(l_data,0.9999f);
					}
					break;
				
				default:
					//始点
					float l_startValue = UnityBuiltins.parseFloat(l_data[START_VAL].ToString());
					//距離
					float l_distance = UnityBuiltins.parseFloat(l_data[DISTANCE].ToString());
					
		            //イージング係数
		            switch (m_tweenStyle)
		            {
		                case 0://リニア
		                    break;
		
		                case 1:
		                    l_percentage *= l_percentage;
		                    break;
		
		                case 2:
		                    l_percentage = l_percentage * (l_percentage - 2) * (-1);
		                    break;
		
		                case 3:
		                    l_percentage = (1 - l_percentage) * (1 - l_percentage);
		                    break;
		
		                case 4:
		                    l_percentage = (1 - l_percentage) * (1 - l_percentage - 2) * (-1);
		                    break;
		
		                case 5:
		                    if (l_percentage < 0.5f)
		                    {
		                        l_percentage *= l_percentage;
		                    }
		                    else
		                    {
		                        l_percentage = l_percentage * (l_percentage - 2) * (-1);
		                    }
		                    break;
		
		
		                case 7:
		                    l_percentage = l_percentage * l_percentage * l_percentage;
		                    break;
		
		                case 8:
		                    l_percentage = 1 - l_percentage;
		                    l_percentage = 1 - l_percentage * l_percentage * l_percentage;
		                    break;
		                	
		
		                case 11:
		                    l_percentage = -2 * l_percentage * l_percentage + 3 * l_percentage;
		                    break;
		
		                case 9://for iOS Builtin function
		                    l_percentage = l_percentage * l_percentage * l_percentage * l_percentage;
		                    break;
		                    
		                case 10://for iOS Builtin function
		                    l_percentage = 1 - l_percentage;
		                    l_percentage = 1 - l_percentage * l_percentage * l_percentage * l_percentage;
		                    break;
		
		                case 12:
		                    if (l_percentage < (1 / 2.75f))
		                    {
		                        l_percentage = 7.5625f * l_percentage * l_percentage;
		                    }
		                    else if (l_percentage < (2 / 2.75f))
		                    {
		                        l_percentage -= (1.5f / 2.75f);
		                        l_percentage = 7.5625f * l_percentage * l_percentage + .75f;
		                    }
		                    else if (l_percentage < (2.5f / 2.75f))
		                    {
		                        l_percentage -= (2.25f / 2.75f);
		                        l_percentage = 7.5625f * l_percentage * l_percentage + .9375f;
		                    }
		                    else
		                    {
		                        l_percentage -= (2.625f / 2.75f);
		                        l_percentage = 7.5625f * l_percentage * l_percentage + .984375f;
		                    }
		                    break;
		            }
            

		            switch (target)
		            {
		                case 0:
		                    m_target.x = l_startValue + l_distance * l_percentage;
		                    break;
		
		                case 1:
		                    m_target.y = l_startValue + l_distance * l_percentage;
		                    break;
		
		                case 2:
		                    m_target.alpha = l_startValue + l_distance * l_percentage;
		                    break;
		
		                case 3:
		                    m_target.scale = l_startValue + l_distance * l_percentage;
		                    break;
		
		                case 4:
		                    m_target.rotation = l_startValue + l_distance * l_percentage;
		                    break;
                	
                        case 6:
                            m_target.width = l_startValue + l_distance * l_percentage;
                            break;
		            }
        		break;
            }

        }
    }
	
	/// <summary>
	/// Positionにtweenを行う
	/// </summary>
	/// <param name='p_data'>Pデータ</param>
	/// <param name='p_percent'>P%</param>
	private void tweenPosition(Array p_data,float p_percent)
	{
		//情報を抜き出し
		Array l_cData = p_data[TARGET_VAL] as Array;
		
		// The spline writes into the shared m_vector2, and the result is then copied to the
		// container.
		tweenPoint(m_vector2,p_percent,l_cData);
		
		m_target.x = m_vector2.x;
		m_target.y = m_vector2.y;
	}

	/// <summary>
	/// クラスを破壊
	/// </summary>
	private void destroy()
    {
        // Drops all references; after this the tween cannot be updated again.
        m_onFinish = null;

        m_target = null;
		m_tweenData.Clear();
		m_tweenData = null;
    }

    /// <summary>
    /// Catmull-romスプラインによる補間計算
    /// </summary>
    private void tweenPoint(Vector2D p_point,double p_percentage,Array p_points){
		
		// The fraction spans the whole list, so n points give n-1 segments. Example: 5 points at
		// 0.6 give t_ 2.4, which is the segment from point 2 to point 3 at t 0.4, with neighbours
		// 1 and 4.
		int n = p_points.length;
		double t_ = (n - 1) * p_percentage;
		
		//その後、 t_ に対してそれをするための４点を求める。
        double t = t_ % 1;
        // When t_ is a whole number, Floor and Ceil agree, so pn and pn1 are the same point and t
        // is 0.
        int pn = (int)Mathf.Floor((float)t_);
        int pn1 = (int)Mathf.Ceil((float)t_);
        int pn0 = pn - 1;
        int pn2 = pn1 + 1;
        // At the ends, missing neighbours are clamped to the nearest point, so the first segment
        // uses point 0 as its own previous neighbour.
        if (pn0 < 0) 
			pn0 = pn;
        if (pn1 >= n) 
			pn1 = n - 1;
		if (pn2 >= n) 
			pn2 = n - 1;
		
		// tt, ttt and tttt hold t, t squared and t cubed.
		double tt = t;
		double ttt = tt * tt;
		double tttt = ttt * tt;
		
		// Entries are unboxed as Vector2; any other type in the list throws InvalidCastException.
		Vector2 l_phase0 = (Vector2)p_points[pn0];
		Vector2 l_phase1 = (Vector2)p_points[pn];
		Vector2 l_phase2 = (Vector2)p_points[pn1];
		Vector2 l_phase3 = (Vector2)p_points[pn2];
		
		// The Catmull-Rom form gives P1 at t 0 and P2 at t 1, so the path passes through every
		// listed point.
		p_point.x = (float)(0.5 * ( 2 * l_phase1.x + ( -l_phase0.x + l_phase2.x ) * tt + ( 2*l_phase0.x - 5*l_phase1.x + 4*l_phase2.x - l_phase3.x ) * ttt + ( -l_phase0.x + 3*l_phase1.x - 3*l_phase2.x + l_phase3.x ) * tttt));
		p_point.y = (float)(0.5 * ( 2 * l_phase1.y + ( -l_phase0.y + l_phase2.y ) * tt + ( 2*l_phase0.y - 5*l_phase1.y + 4*l_phase2.y - l_phase3.y ) * ttt + ( -l_phase0.y + 3*l_phase1.y - 3*l_phase2.y + l_phase3.y ) * tttt));
	}
}

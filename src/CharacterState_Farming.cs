/*
 * Sends the character round the growing fields for one crop and waters each field it reaches,
 * until no growing field is left. Routine keeps a working list of fields not yet visited this
 * round. It picks the nearest one that still has crops, runs or walks to it, waters it, and
 * refills the list from fieldSet when a round ends. The constructor registers an interrupt that
 * quits with GladAndQuitRoutine once _IsCompleted sees an empty fieldSet. This class never
 * modifies fieldSet, so both the loop and the interrupt depend on that set being emptied
 * elsewhere.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

//================================================================================
  //================================================================================
  public class CharacterState_Farming : CharacterStateBase
  {
    // ここから中身
    static readonly Vector2Int[] moveOffset = new Vector2Int[] { new Vector2Int(0, 0), new Vector2Int(1, 1) };
    ItemList targetItem;
    FieldManager currentTargetField;  // 水やりをしているフィールド
    /// <summary>
    /// Growing fields for targetItem, taken from FieldManager.GetGrowingField. _IsCompleted reads
    /// it, and it is used again to refill the per-round list.
    /// </summary>
    HashSet<FieldManager> fieldSet;
    //--------------------------------------------------------------------------------
    public CharacterState_Farming( Character chara, CharacterAnimeManager anime ) : 
      base( chara, anime, CharacterState.Farming, CharacterStateType.Work ){
        // When _IsCompleted returns true, GladAndQuitRoutine takes over from Routine.
        RegisterInterrupt( _IsCompleted, GladAndQuitRoutine );
    }
    //--------------------------------------------------------------------------------
    public override System.Collections.IEnumerator Routine( object param, bool resumed ){
      // param arrives as a boxed int, so it is unboxed to int before being cast to ItemList.
      targetItem        = (ItemList)(int)param;  // 穫想定の野菜ID
      currentTargetField= null;
      fieldSet          = FieldManager.GetGrowingField( targetItem );
      // A separate copy of the fields, so removing visited fields never changes fieldSet itself.
      var nonWateredField = new List<FieldManager>( fieldSet );
      // On resume the character is placed next to a random field at one of four offsets. For
      // example, i = 2 puts it at the field position + (1, 0.5, 0).
      if( resumed && fieldSet.Count > 0 ){
        var list = new FieldManager[ fieldSet.Count ];
        fieldSet.CopyTo( list );
        var basePosition = list[ UnityEngine.Random.Range( 0, list.Length ) ].transform.localPosition;
        float[] xOffset = { -1f, 1f, 1f,-1f };
        float[] yOffset = {  1.5f, 1.5f, 0.5f, 0.5f };
        int i = UnityEngine.Random.Range( 0, xOffset.Length );
        this.SetNormalizePosition( basePosition + new Vector3( xOffset[i], yOffset[i], 0 ) );
      }else if( resumed ){
        // On resume with no growing fields, the character falls back to a fixed map-id position.
        this.SetPosition( GetPositionByMapId( 0x00c2 ) );
      }
      while( true ){
        // 近接判定
        currentTargetField = null;
        float nearFieldDistance = float.MaxValue;
        var pos = this.GetPosition();
        int nearFieldIndex = -1;
        // Fields that no longer have crops are dropped, and i-- keeps the index on the element
        // that shifted down. Distance is the smaller squared distance from the field to points 2
        // units left or right of the character and 1 unit up. Example: character (0,0), field
        // (3,1): right point (2,1) gives 1, left point (-2,1) gives 25, so 1 is used.
        for( int i = 0; i < nonWateredField.Count; ++i ){
          var field = nonWateredField[ i ];
          if( field.m_State != FieldManager.FieldState.WithCrops ){ nonWateredField.RemoveAt( i-- ); continue; }
          var left = (pos + new Vector3( -2, 1, 0 ) - field.transform.localPosition).sqrMagnitude;
          var right= (pos + new Vector3(  2, 1, 0 ) - field.transform.localPosition).sqrMagnitude;
          var distance =  Mathf.Min( left, right ); 
          if(  nearFieldDistance > distance ){ 
            nearFieldIndex = i; nearFieldDistance = distance; 
            currentTargetField = field;
          }
        }
        // The chosen field is removed so it is not picked again before the list is refilled.
        if( nearFieldIndex >= 0 ) nonWateredField.RemoveAt( nearFieldIndex );
        // Nothing is left this round. The loop exits only if fieldSet is empty; otherwise every
        // field is queued again.
        if( currentTargetField == null ){
          if( fieldSet.Count == 0 ) break;
          nonWateredField.Clear();
          nonWateredField.AddRange( fieldSet );
        }else{
          // 水やりに移動
          var objManager = currentTargetField.GetComponent<ObjectManager>();
          this.RegisterMoveTarget( objManager );
          // nearFieldDistance is a squared value, so above 100 means more than 10 units away, and
          // the character runs instead of walking.
          if( nearFieldDistance > 100 ) this.GotoRunning( objManager, moveOffset );
          // 近いので歩く
          else this.GotoWalk( objManager, moveOffset );
          // Each move or async call is followed by a yield, so the queued action can proceed
          // before the next step.
          yield return null;
          // The state is checked again because the field may have lost its crops during the move.
          if( currentTargetField.m_State == FieldManager.FieldState.WithCrops ){
            this.RunAsyncAndBlockedResume( Watering( currentTargetField ) );
            yield return null;
          }
          this.UnregisterMoveTarget();
          // With a single field that still has crops, the character walks over the top of it to
          // the opposite side, waters again, then walks back. Example: field at x=5, character at
          // x=7: opposite is (-2,1,0), so it goes via (5,2) to (3,1), waters, then returns via
          // (5,2) to (7,1).
          if( currentTargetField.m_State == FieldManager.FieldState.WithCrops && fieldSet.Count == 1 ){
            var basePosition = currentTargetField.transform.localPosition;
            var up = basePosition + new Vector3( 0, 2, 0 );
            Vector3 opposite = basePosition.x < GetPosition().x ? new Vector3(-2, 1, 0 ) : new Vector3( 2, 1, 0 );
            this.GotoWalkLiner( up, basePosition + opposite );
            yield return null;
            this.RunAsyncAndBlockedResume( Watering( currentTargetField ) );
            yield return null;
            opposite.x = -opposite.x;
            this.GotoWalkLiner( up, basePosition + opposite );
            yield return null;
          }
        }
      }
      yield break;
    }
    //--------------------------------------------------------------------------------
    bool _IsCompleted(){
      // A null fieldSet, before Routine has run, counts as not completed.
      return fieldSet != null && fieldSet.Count <= 0;
    }
  }

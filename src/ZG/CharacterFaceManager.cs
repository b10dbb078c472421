/*
 * Keeps one active face from a list and plays it on a shared mesh, starting with the face whose ID
 * matches the default. PlayFace switches faces by ID under a priority rule, and Core, called each
 * tick, advances the active face and falls back to the default once a non-default face stops.
 */
using System;
using UnityEngine;
namespace ZG
{
	[Serializable]
	public class CharacterFaceManager
	{
		// Private field
		private BaseCharacterFace _currentFace;
		private BaseCharacterFace[] _faceList;
		private int _defaultFaceID;
		private Mesh _mesh;

		// Constructor
		public CharacterFaceManager( BaseCharacterFace[] faceList, int defaultFaceID, Mesh mesh )
		{
			_faceList = faceList;
			_defaultFaceID = defaultFaceID;
			_mesh = mesh;
			// The loop does not break, so if several faces share the default ID the last one wins;
			// if none matches, _currentFace stays null and the check below throws.
			for ( int i = 0; i < _faceList.Length; i++ )
			{
				if ( _faceList[ i ].GetFaceID() == defaultFaceID)
				{
					_currentFace = _faceList[ i ];
				}
			}
			if ( RuntimeServices.EqualityOperator( _currentFace, null ) )
			{	
				throw new Exception( MoleExceptions.INVALID_STATE_EXCEPTION );
			}
			_currentFace.Play( _mesh );
		}

		public virtual void PlayFace( int faceID )
		{
			BaseCharacterFace newFace = null;
			for ( int i = 0; i < _faceList.Length; i++ )
			{
				if ( _faceList[ i ].GetFaceID() == faceID)
				{
					newFace = _faceList[ i ];
				}
			}
			if ( RuntimeServices.EqualityOperator( newFace, null ) )
			{	
				throw new Exception( MoleExceptions.INVALID_STATE_EXCEPTION );
			}
			// A face that is still playing is only replaced by one with an equal or higher
			// priority value; for example, a current priority of 2 yields to 2 or 3 but not to 1.
			if ( !_currentFace.IsPlaying() || _currentFace.GetFacePriority() <= newFace.GetFacePriority())
			{
				_currentFace.Stop();
				_currentFace = newFace;
				_currentFace.Play( _mesh );
			}
		}

		public virtual void Core()
		{
			if ( _currentFace.IsPlaying() )
			{
				_currentFace.Core();
			}
			else
			{
				if ( _currentFace.GetFaceID() != _defaultFaceID)
				{
					PlayFace( _defaultFaceID );
					_currentFace.Core();
				}
			}
		}

		public virtual void Reset()
		{
			for ( int i = 0; i < _faceList.Length; i++ )
			{
				if ( _faceList[ i ].GetFaceID() == _defaultFaceID)
				{
					_currentFace = _faceList[ i ];
				}
			}
			_currentFace.Play( _mesh );
		}
	}
}

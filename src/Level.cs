/*
 * Holds one puzzle level loaded from a text resource and plays swipes on it. The constructor reads
 * the grid and the tip list. MakeMove then slides every target in the swipe direction, front-most
 * first, and updates targets, objectives and lockedObjectives in place. It returns one MoveAction
 * per target for the board to animate. NearestObstacle finds the closest listed cell straight
 * ahead of a target.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace BelreZa{
	
	public class Level {
		
		private static readonly string LEVEL_OBJECTIVE = "F";
		private static readonly string LEVEL_TARGET = "S";
		private static readonly string LEVEL_OBSTACLE = "#";
		private static readonly string LEVEL_HOLE = "O";
		
		public int id;
		public IntVector2 boardSize;
		public SwipeDirection[] optimalSolutionTips;
		public List<IntVector2> objectives;
		public List<IntVector2> targets;
		public List<IntVector2> obstacles;
		public List<IntVector2> holes;
		/// <summary>
		/// Objectives already filled; MakeMove treats them as blocking cells on later moves.
		/// </summary>
		public List<IntVector2> lockedObjectives;
		
		public Level(int levelId){
			id = levelId;

			LoadLevel();
		}
		
		
		
		/// <summary>
		/// Orders targets so the one furthest along the swipe comes first: UP sorts by x
		/// descending, DOWN by x ascending, LEFT by y ascending and RIGHT by y descending. Moving
		/// the leaders first lets trailing targets stop against them.
		/// </summary>
		public class TragetsComparer : IComparer<IntVector2>
		{
			private SwipeDirection direction;
			
			public TragetsComparer(SwipeDirection direction){
				
				this.direction = direction;
			}
			
			public int Compare(IntVector2 firstVector, IntVector2 secondVector)
			{
				switch(direction){
					case SwipeDirection.UP:
					return secondVector.x - firstVector.x;
					case SwipeDirection.DOWN:
					return firstVector.x - secondVector.x;
					case SwipeDirection.LEFT:
					return firstVector.y - secondVector.y;
					case SwipeDirection.RIGHT:
					return secondVector.y - firstVector.y;
					default:
					return 0;
				}
			}
		}
		
		public List<MoveAction> MakeMove(SwipeDirection direction){
			List<MoveAction> moveActions = new List<MoveAction>();
			
			// Blocking cells for this move: obstacles, filled objectives and, as each target
			// settles, its new cell.
			List<IntVector2> allObstacles = new List<IntVector2>();
			
			allObstacles.AddRange(obstacles);
			allObstacles.AddRange(lockedObjectives);
			
			List<IntVector2> newTargets = new List<IntVector2>();
			
			targets.Sort(new TragetsComparer(direction));
			
			foreach(IntVector2 target in targets){
				
				int nearestObstacleIndex = NearestObstacle(target,allObstacles,direction);
				int nearestObjectiveIndex = NearestObstacle(target,objectives,direction);
				int nearestHoleIndex = NearestObstacle(target,holes,direction);
				
				int nearestObstacleDistance = (nearestObstacleIndex < 0) ? int.MaxValue : target.DistanceTo(allObstacles[nearestObstacleIndex]); 
				int nearestObjectiveDistance = (nearestObjectiveIndex < 0) ? int.MaxValue : target.DistanceTo(objectives[nearestObjectiveIndex]);
				int nearestHoleDistance = (nearestHoleIndex < 0) ? int.MaxValue : target.DistanceTo(holes[nearestHoleIndex]);
				
				// With nothing ahead, the target slides to the board edge.
				if(nearestHoleIndex < 0 && nearestObjectiveIndex < 0 && nearestObstacleIndex < 0){
					IntVector2 targetPosition = new IntVector2();
					
					switch(direction){
						case SwipeDirection.UP:
						targetPosition = new IntVector2(boardSize.x - 1,target.y);
						break;
						case SwipeDirection.DOWN:
						targetPosition = new IntVector2(0,target.y);
						break;
						case SwipeDirection.RIGHT:
						targetPosition = new IntVector2(target.x,boardSize.y - 1);
						break;
						case SwipeDirection.LEFT:
						targetPosition = new IntVector2(target.x,0);
						break;
					}
					
					moveActions.Add(new MoveAction(target,targetPosition));
					newTargets.Add(targetPosition);
					allObstacles.Add(targetPosition);
					
				}else if(nearestHoleIndex >= 0 && nearestHoleDistance < nearestObjectiveDistance && nearestHoleDistance < nearestObstacleDistance){	
					moveActions.Add(new MoveAction(target,holes[nearestHoleIndex],false,true));
				}else if(nearestObjectiveIndex >= 0 && nearestObjectiveDistance < nearestObstacleDistance){					
					moveActions.Add(new MoveAction(target,objectives[nearestObjectiveIndex],true,false));					
					lockedObjectives.Add(objectives[nearestObjectiveIndex]);
					allObstacles.Add(objectives[nearestObjectiveIndex]);
					objectives.RemoveAt(nearestObjectiveIndex);					
				}else if(nearestObstacleIndex >= 0){					
					IntVector2 targetPosition = new IntVector2();
					
					switch(direction){
						case SwipeDirection.UP:
						targetPosition = new IntVector2(allObstacles[nearestObstacleIndex].x - 1,allObstacles[nearestObstacleIndex].y);
						break;
						case SwipeDirection.DOWN:
						targetPosition = new IntVector2(allObstacles[nearestObstacleIndex].x + 1,allObstacles[nearestObstacleIndex].y);
						break;
						case SwipeDirection.RIGHT:
						targetPosition = new IntVector2(allObstacles[nearestObstacleIndex].x,allObstacles[nearestObstacleIndex].y - 1);
						break;
						case SwipeDirection.LEFT:
						targetPosition = new IntVector2(allObstacles[nearestObstacleIndex].x,allObstacles[nearestObstacleIndex].y + 1);
						break;
					}
							
					moveActions.Add(new MoveAction(target,targetPosition));
					newTargets.Add(targetPosition);
					allObstacles.Add(targetPosition);
				}
			}
			
			// Only targets that stopped on a cell remain for the next move.
			targets = newTargets;
			
			return moveActions;
		}
		
		
		/// <summary>
		/// Returns the index of the closest cell strictly ahead in the swipe's line, or -1. Both
		/// coordinate differences must have the signs of the direction vector, so for UP a cell
		/// counts only if its x is larger and its y is equal. On ties the first cell found is kept.
		/// </summary>
		public int NearestObstacle(IntVector2 targetPosition, List<IntVector2> obstacles, SwipeDirection direction){
			IntVector2 directionVector = new IntVector2();
			switch(direction){
				case SwipeDirection.UP:
				directionVector = new IntVector2(1,0);
				break;
				case SwipeDirection.DOWN:
				directionVector = new IntVector2(-1,0);
				break;
				case SwipeDirection.LEFT:
				directionVector = new IntVector2(0,-1);
				break;
				case SwipeDirection.RIGHT:
				directionVector = new IntVector2(0,1);
				break;
			}
			
			int nearestIndex = -1;
			
			int nearestDistance = int.MaxValue;
			
			for(int i = 0;i < obstacles.Count;i++){								
				IntVector2 vec = new IntVector2(obstacles[i].x - targetPosition.x,obstacles[i].y - targetPosition.y);
				
				if(System.Math.Sign(vec.x) == System.Math.Sign(directionVector.x) && System.Math.Sign(vec.y) == System.Math.Sign(directionVector.y)){
					if(targetPosition.DistanceTo(obstacles[i]) < nearestDistance){
						nearestIndex = i;
						nearestDistance = targetPosition.DistanceTo(obstacles[i]);
					}
				}
			}
			
			return nearestIndex;
		}
		
		/// <summary>
		/// The resource's lines are grid rows followed by one tip line. The first row becomes the
		/// highest x, so with 3 rows, text row 0 is x = 2 and UP moves toward it.
		/// </summary>
		private void LoadLevel(){			
			objectives = new List<IntVector2>();
			targets = new List<IntVector2>();
			obstacles = new List<IntVector2>();
			holes = new List<IntVector2>();
			lockedObjectives = new List<IntVector2>();
			
			TextAsset bindata= (TextAsset)Resources.Load("level_"+id, typeof(TextAsset));			
			
			string[] fields = bindata.text.Split('\n');
			
			// The tip line is split on commas and stripped of brackets and spaces, so "[UP, LEFT]"
			// gives UP then LEFT. Each name must match a SwipeDirection member.
			string[] tips = fields[fields.Length - 1].Split(',');
			
			optimalSolutionTips = new SwipeDirection[tips.Length];
			
			for(int i = 0;i < tips.Length;i++){
				string tip = tips[i].Replace("[",string.Empty).Replace("]",string.Empty).Replace(",",string.Empty).Replace(" ",string.Empty);
				optimalSolutionTips[i] = (SwipeDirection)Enum.Parse(typeof(SwipeDirection),tip);
			}
			
			// Row width comes from the second line; Trim drops spacing and line-end characters
			// such as '\r'.
			boardSize = new IntVector2(fields.Length - 1,fields[1].Trim().Length);
			for(int i = 0; i < boardSize.x; i++){
				string details = fields[i].Trim();
				for(int j = 0; j < boardSize.y; j++ ){
					IntVector2 currentPosition = new IntVector2(boardSize.x - i - 1, j);
					// Characters other than the four markers leave the cell empty.
					switch(details[j]){
						case '#':
						obstacles.Add(currentPosition);
						break;
						case 'S':
						targets.Add(currentPosition);
						break;
						case 'F':
						objectives.Add(currentPosition);
						break;
						case 'O':
						holes.Add(currentPosition);
						break;
					}
				}
			}
		}
		
	}
}

/*
 * Builds the visible board for a Level and animates its pieces as swipes are played. Awake
 * measures one cell sprite; Initialize then sizes and centers the grid, creates every piece as a
 * child of this object and indexes cells, targets and objectives by grid position.
 * PlayMoveAnimations takes the MoveActions from the level and starts one animation per action. It
 * also moves the map entries to the new positions and reports captures and losses to the listener.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BelreZa.Board.Animation;
using BelreZa.Board.Border;

namespace BelreZa.Board{
	public class BoardDrawer : MonoBehaviour {

		public IntVector2 boardSize;
		/// <summary>
		/// Not a world size: Initialize divides it by boardSize on each axis to choose one uniform
		/// scale.
		/// </summary>
		public IntVector2 maxBoardSize = new IntVector2(10,10);
		public Vector2 paddings;
		/// <summary>
		/// Entry 0 is the one measured in Awake. With exactly two entries the cells alternate like
		/// a checkerboard, so (0,1) uses entry 1.
		/// </summary>
		public GameObject[] cellPrefabs;
		public GameObject[] objectivePrefabs;
		public GameObject[] targetPrefabs;
		public GameObject[] obstaclePrefabs;
		public GameObject[] holePrefabs;

		public IGameStateListener gameStateListener;
		public Level currentLevel;

		private Vector2 cellWorldSize;
		private Vector2 worldSize;
		private Dictionary<IntVector2,ObjectiveBehavior> objectivesMap;
		private Dictionary<IntVector2,TargetBehavior> targetsMap;
		private Dictionary<IntVector2,GameObject> cellsMap;
		private BorderDrawer borderDrawer;
		
		#region MonoBehaviour implementation
		
		// Use this for initialization
		void Awake()
		{
			// A throwaway cell is spawned away from the origin only to read its renderer bounds,
			// then destroyed.
			GameObject cell = (GameObject) Instantiate(cellPrefabs[0], new Vector3(100,100,0), Quaternion.identity);
			
			cellWorldSize = new Vector2(cell.renderer.bounds.size.x,cell.renderer.bounds.size.y);
			
			Destroy(cell);

			// A board without a BorderDrawer draws no borders.
			borderDrawer = GetComponent<BorderDrawer>();
		}
		
		// Use this for initialization
		void Start ()
		{
		}
		
		// Update is called once per frame
		void Update ()
		{
		}
		
		#endregion
		
		/// <summary>
		/// Grid y selects the column along world x and grid x selects the row along world y, each
		/// step being one cell plus padding; subtracting half the grid size centers the board.
		/// Example: 1x1 cells, 0.1 padding and a 3x3 grid give worldSize (3.2,3.2), so cell (0,0)
		/// sits at (-1.1,-1.1) and cell (2,2) at (1.1,1.1).
		/// </summary>
		public Vector2 GetWorldCellPosition(IntVector2 cellPosition){
			
			Vector2 geomCenterCellPosition = new Vector2(cellPosition.y * (cellWorldSize.x + paddings.x) + cellWorldSize.x / 2,cellPosition.x * (cellWorldSize.y + paddings.y) + cellWorldSize.y / 2);
			
			geomCenterCellPosition -= worldSize / 2;
			
			return geomCenterCellPosition;
		}

		/// <summary>
		/// Must run before GetWorldCellPosition is used, because it sets worldSize. currentLevel is
		/// set before drawing because BorderDrawer reads it.
		/// </summary>
		public void Initialize(Level level){
			ClearBoard();

			currentLevel = level;
			boardSize = level.boardSize;
			objectivesMap = new Dictionary<IntVector2,ObjectiveBehavior>();
			targetsMap = new Dictionary<IntVector2, TargetBehavior>();
			cellsMap = new Dictionary<IntVector2,GameObject>();
			worldSize = new Vector2(cellWorldSize.x * boardSize.y + paddings.x * (boardSize.y - 1),cellWorldSize.y * boardSize.x + paddings.y * (boardSize.x - 1));			
			// Scale is reset first because parenting keeps world positions. Children therefore
			// join at unit scale, and the final scale below resizes them together.
			this.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
				
			// Draw cels
			for(int i = 0;i < boardSize.x;i++){
				for(int j = 0;j < boardSize.y;j++){
										
					GameObject cellPrefab = cellPrefabs[0];
			
					if(cellPrefabs.Length == 2){
						cellPrefab = cellPrefabs[(i+j) % 2];
					}
					
					Vector2 currentWorldCellPosition = GetWorldCellPosition(new IntVector2(i,j));
					
					GameObject cell = (GameObject) Instantiate(cellPrefab,new Vector3(currentWorldCellPosition.x,currentWorldCellPosition.y,0), Quaternion.identity);
					cell.name = "Cell_"+i+"_"+j;
					cell.transform.parent = this.transform;					
					cellsMap[new IntVector2(i,j)] = cell;
					
					// Obstacle cells keep a hidden cell so cellsMap covers the full grid. The
					// obstacle prefab is drawn later, and borders go only around open cells.
					if(level.obstacles.Contains(new IntVector2(i,j))){
						SpriteRenderer sr = cell.GetComponent<SpriteRenderer>();
						sr.enabled = false;
					}else{
						if(borderDrawer != null){
							borderDrawer.DrawBorder(this, new IntVector2(i,j));
						}
					}
				}
			}
			
			// Draw objectives
			int num = 0;
			foreach(IntVector2 objectivePosition in level.objectives){
				Vector2 currentWorldCellPosition = GetWorldCellPosition(objectivePosition);
				// Objective prefabs are used in turn, and each objective is lowered by half its
				// sprite height.
				GameObject newObjective = (GameObject) Instantiate(objectivePrefabs[num++ % objectivePrefabs.Length],new Vector3(currentWorldCellPosition.x,currentWorldCellPosition.y,0), Quaternion.identity);
				SpriteRenderer sr = newObjective.GetComponent<SpriteRenderer>();
				newObjective.transform.position -= new Vector3(0,sr.sprite.bounds.size.y/2, 0);
				newObjective.transform.parent = this.transform;		
				objectivesMap[objectivePosition] = newObjective.GetComponent<ObjectiveBehavior>();
			}
			
			// Draw targets
			foreach(IntVector2 targetPosition in level.targets){
				Vector2 currentWorldCellPosition = GetWorldCellPosition(targetPosition);
				GameObject newTarget = (GameObject) Instantiate(targetPrefabs[UnityEngine.Random.Range(0,targetPrefabs.Length)],new Vector3(currentWorldCellPosition.x,currentWorldCellPosition.y,0), Quaternion.identity);
				TargetBehavior tb = newTarget.GetComponent<TargetBehavior>();
				newTarget.transform.position += new Vector3(0,tb.yOffset,0);
				newTarget.transform.parent = this.transform;				
				targetsMap[targetPosition] = tb;
			}
			
			// Draw obstacles
			foreach(IntVector2 obstaclePosition in level.obstacles){
				Vector2 currentWorldCellPosition = GetWorldCellPosition(obstaclePosition);
				GameObject newObstacle = (GameObject) Instantiate(obstaclePrefabs[UnityEngine.Random.Range(0,obstaclePrefabs.Length)],new Vector3(currentWorldCellPosition.x,currentWorldCellPosition.y,0), Quaternion.identity);
				newObstacle.transform.parent = this.transform;				
			}
			
			// Draw Holes
			foreach(IntVector2 holePosition in level.holes){
				Vector2 currentWorldCellPosition = GetWorldCellPosition(holePosition);
				GameObject newHole = (GameObject) Instantiate(holePrefabs[UnityEngine.Random.Range(0,holePrefabs.Length)],new Vector3(currentWorldCellPosition.x,currentWorldCellPosition.y,0), Quaternion.identity);				
				newHole.transform.parent = this.transform;
			}
			
			// Example: maxBoardSize (10,10) and a 5x4 board give min(2, 2.5) = 2.
			float sc = Mathf.Min( (1.0f * maxBoardSize.x) / boardSize.x, (1.0f * maxBoardSize.y) / boardSize.y);
			this.transform.localScale = new Vector3(sc,sc,1);
		}
		
		/// <summary>
		/// This also removes the border pieces, which BorderDrawer parents to this same transform.
		/// Unity defers the destruction to the end of the frame.
		/// </summary>
		public void ClearBoard(){
			foreach(Transform child in this.transform){
				Destroy(child.gameObject);
			}
		}
		
		/// <summary>
		/// Returns the longest animation duration. Each ma.from must be a key of targetsMap, so the
		/// actions must match the state this board shows and arrive in the order the level produced
		/// them.
		/// </summary>
		public float PlayMoveAnimations(List<MoveAction> moveActions){
			float maxDuration = 0;
			
			bool loseSwipe = false;
			
			// Checked up front so that every capture callback in this swipe can tell the listener
			// the swipe also loses a target.
			foreach(MoveAction ma in moveActions){
				if(ma.toHole){
					loseSwipe = true;
					break;
				}
			}
			
			foreach(MoveAction ma in moveActions){
				TargetBehavior target = targetsMap[ma.from];
				
				if(ma.toObjective){
					ObjectiveBehavior objective = objectivesMap[ma.to];

					MoveToObjectiveAnimation moveToObjectiveAnimation = new MoveToObjectiveAnimation(this,target,objective);
					maxDuration = Mathf.Max(maxDuration,moveToObjectiveAnimation.Animate(delegate(TargetBehavior delTarget, ObjectiveBehavior delObjective) {
						
						Destroy(delTarget);
						Destroy(delObjective);
						if(gameStateListener != null){
							gameStateListener.OnGetTarget(loseSwipe);
						}
					}));
					
					// Map entries change now rather than in the callback, so a following swipe
					// sees the new positions.
					targetsMap.Remove(ma.from);
					objectivesMap.Remove(ma.to);
				}else if(ma.toHole){
					MoveToHoleAnimation moveToHoleAnimation = new MoveToHoleAnimation(this,target,cellsMap[ma.to]);
					maxDuration = Mathf.Max(maxDuration,moveToHoleAnimation.Animate(delegate() {
						
						if(gameStateListener != null){
							gameStateListener.OnLose();
						}
					}));
				}else{										
					MoveAnimation moveAnimation = new MoveAnimation(this,target,cellsMap[ma.to]);
					
					maxDuration = Mathf.Max(maxDuration,moveAnimation.Animate(delegate() {}));
					
					// Freeing a cell before filling one keeps followers intact. For UP, leader
					// (3,2) to (4,2) and then follower (2,2) to (3,2) runs Remove(3,2), set (4,2),
					// Remove(2,2), set (3,2).
					targetsMap.Remove(ma.from);
					targetsMap[ma.to] = target;					
				}
			}
			return maxDuration;
		}
	}
}

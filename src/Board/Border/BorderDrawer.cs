/*
 * Draws one border piece over an open board cell, chosen by which of its four neighbours are
 * blocked. DrawBorder treats a neighbour as blocked when it lies off the board or is an obstacle.
 * It adds the legend's bit values into a mask from 0 to 15 and uses that mask as the table row,
 * which gives a prefab index and a z rotation.
 */
using System;
using UnityEngine;

namespace BelreZa.Board.Border{
	public class BorderDrawer : MonoBehaviour {
	
		public GameObject[] borderPrefabs;
		
		//NOT Obstacle - 0
		//UP - 1
		//RIGHT - 2
		//DOWN - 4
		//LEFT - 8
		
		private int[,] maskPrefabOrientationMap = {//MaskValue - PrefabIndex,Angle
			{0, 0},
			{1, 0},
			{1, 270},
			{3, 270},
			{1, 180},
			{2, 0},
			{3, 180},
			{4, 270},
			{1, 90},
			{3, 0},
			{2, 270},
			{4, 0},
			{3, 90},
			{4, 90},
			{4, 180},
			{5, 0}
		};
		
		public void DrawBorder(BoardDrawer board, IntVector2 cellPosition){
			
			Level level = board.currentLevel;
			
			// Example: corner cell (0,0) with no obstacles around it has x - 1 and y - 1 off the
			// board, so mask = 4 + 8 = 12, giving prefab 3 turned 90 degrees.
			int mask = 0;
			
			if(cellPosition.x + 1 >= level.boardSize.x ||
			   level.obstacles.Contains(new IntVector2(cellPosition.x + 1, cellPosition.y)))
			{				
				mask += 1;
			}
			
			if(cellPosition.y + 1 >= level.boardSize.y ||
			   level.obstacles.Contains(new IntVector2(cellPosition.x,cellPosition.y + 1)))
			{			
				mask += 2;
			}
			
			if(cellPosition.x - 1 < 0 ||
			   level.obstacles.Contains(new IntVector2(cellPosition.x - 1, cellPosition.y)))
			{				
				mask += 4;
			}
			
			if(cellPosition.y - 1 < 0 ||
			   level.obstacles.Contains(new IntVector2(cellPosition.x,cellPosition.y - 1)))
			{				
				mask += 8;
			}		
				
			GameObject prefab = borderPrefabs[maskPrefabOrientationMap[mask,0]];
			int angle = maskPrefabOrientationMap[mask,1];
			Vector2 currentWorldCellPosition = board.GetWorldCellPosition(cellPosition);
			
			GameObject cell = (GameObject) Instantiate(prefab,new Vector3(currentWorldCellPosition.x,currentWorldCellPosition.y,0), Quaternion.Euler(0f,0f,angle));
			
			cell.name ="Border_"+cellPosition.x+"_"+cellPosition.y;
			
			cell.transform.parent = this.transform;
		}
	}
}

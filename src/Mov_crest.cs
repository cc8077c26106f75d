using UnityEngine;
using UnityEngine.UI;
using System;

public class Mov_crest : MonoBehaviour {
    
    float x, y;
    float posX, posY;
    public Vector3 pos_move; // позиция движения
    int obj_index;


    void Update(){
      
		// позиция куда переносится объект
        float posC_z = Camera.main.WorldToScreenPoint(this.gameObject.transform.position).z;
        pos_move = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, posC_z));

    }
  
    void OnMouseDown(){
        // начальная позиция объекта
        float posC_z = Camera.main.WorldToScreenPoint(this.gameObject.transform.position).z;
        Vector3 pos_start = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, posC_z));
        posX = transform.position.x - pos_start.x;
        posY = transform.position.y - pos_start.y;
    }
    void OnMouseDrag(){
        obj_index = int.Parse(gameObject.name.Replace("ob", string.Empty));
        transform.position = new Vector3(pos_move.x + posX, pos_move.y + posY, 0);
        LineRenderer li = GB.pointMarker[obj_index].GetComponent<LineRenderer>();
        li.SetPosition(0,GB.pointMarker[obj_index].transform.position); // смещение линии отрисовки пути

        if (GB.pointMarker.Count>obj_index+1){  // если кол-во меток точек пути больше чем имя
            LineRenderer li1 = GB.pointMarker[obj_index+1].GetComponent<LineRenderer>(); // указываем линию отрисовки объекта +1
            if (li1){ // если линия отрисовки объекта +1 существует
           li1.SetPosition(1,GB.pointMarker[obj_index].transform.position);} // смещение линии отрисовки пути к объекту -1
        }else{ // если имя последняя точка в списке
            LineRenderer li1 = GB.pointMarker[0].GetComponent<LineRenderer>(); // указываем линию отрисовки объекта 0
            li1.SetPosition(1,GB.pointMarker[obj_index].transform.position);} // смещение линии отрисовки пути
           
        }
       
    }

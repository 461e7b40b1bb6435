/*
 * Holds the shared list of selectable gameplay entities and sorts it by ascending x position. Get
 * returns the live list itself, so a sort, Add or Remove changes what every caller sees.
 */
using System;
using System.Collections.Generic;
using Object = UnityEngine.Object;

public static class SelectableObjects {
    static List<GameplayEntity> m_Objects = new List<GameplayEntity>();

    static XPosSorter m_Sorter = new XPosSorter();

    public static void Add(GameplayEntity obj) {
        m_Objects.Add(obj);
    }

    public static void Remove(GameplayEntity obj) {
        m_Objects.Remove(obj);
    }

    public static void SortByXPosition() {
        m_Objects.Sort(m_Sorter);
    }

    public static List<GameplayEntity> Get() {
        return m_Objects;
    }

    class XPosSorter : IComparer<GameplayEntity> {
        public int Compare(GameplayEntity x, GameplayEntity y) {
            var xX = x.transform.position.x;
            var yX = y.transform.position.x;

            // Equal x positions compare as 0, and List.Sort is unstable, so their order after
            // sorting is not fixed.
            if (xX > yX) {
                return 1;
            } else if (yX > xX) {
                return -1;
            } else {
                return 0;
            }
        }
    }

}

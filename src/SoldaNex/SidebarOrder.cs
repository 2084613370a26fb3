using System;
using System.Linq;
using System.Collections.Generic;
using System.Text.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using Microsoft.Web.WebView2.Core;
using Color = System.Windows.Media.Color;
using Point = System.Windows.Point;

namespace SoldaNex
{
    internal static class SidebarOrder
    {
        // 폴더와 노트를 한 기준으로 섞어 정렬하는 정렬값의 하한(10억). 이보다 작은
        // 정렬값은 예전 방식의 순서다.
        public const long MixedOrderBase = 1_000_000_000;

        /// <summary>
        /// 같은 부모 아래의 폴더 목록과 노트 목록을 섞어 하나의 표시 순서로 만든다.
        /// 기준점 이상인 항목은 정렬값 순으로 앞에 오고, 정렬값이 같으면 폴더가
        /// 노트보다 앞에 온다. 기준점 미만인 항목은 그 뒤에 폴더, 노트 순서로
        /// 입력 순서 그대로 붙는다.
        /// </summary>
        /// <param name="folderOrders">폴더 항목의 정렬값.</param>
        /// <param name="noteOrders">노트 항목의 정렬값.</param>
        /// <returns>(항목이 폴더이면 true, 그 항목의 <paramref name="folderOrders"/>/
        /// <paramref name="noteOrders"/> 안에서의 원래 인덱스)의 순서.</returns>
        public static List<(bool IsFolder, int Index)> Merge(
            IReadOnlyList<long> folderOrders, IReadOnlyList<long> noteOrders)
        {
            var items = new List<(bool IsFolder, int Index, long Order)>();
            for (var i = 0; i < folderOrders.Count; i++) items.Add((true, i, folderOrders[i]));
            for (var i = 0; i < noteOrders.Count; i++) items.Add((false, i, noteOrders[i]));

            var mixed = items.Where(x => x.Order >= SidebarOrder.MixedOrderBase)
                .OrderBy(x => x.Order);
            var legacy = items.Where(x => x.Order < SidebarOrder.MixedOrderBase);
            return mixed.Concat(legacy)
                .Select(x => (x.IsFolder, x.Index)).ToList();
        }

        // ── 폴더 행과 노트 행을 구분하는 라벨: 폴더는 "folder:<ID>", 노트는 "note:<ID>" ──

        public static string Key(bool isFolder, string id) => (isFolder ? "folder:" : "note:") + id;

        /// <summary>라벨에서 ID만 꺼낸다. 구분자가 없으면 라벨을 그대로 돌려준다.</summary>
        public static string IdOf(string key)
        {
            var i = key.IndexOf(':');
            return i < 0 ? key : key[(i + 1)..];
        }

        // ── 사이드바 표시 순서 ──

        /// <summary>루트에서 시작해, 펼쳐진(<paramref name="expanded"/>에 든) 항목의
        /// 자식을 표시 순서대로 깊이 우선으로 펼쳐 (ID, 줄 깊이, 부모 ID) 행 목록을
        /// 만든다. 루트의 부모는 null이고, 이미 나온 ID는 다시 넣지 않는다.</summary>
        public static List<(string Id, int Level, string? Parent)> NoteSubtree(
            string rootId,
            int depth,
            IReadOnlyDictionary<string, List<string>> children,
            ISet<string> expanded)
        {
            var rows = new List<(string, int, string?)>();
            var seen = new HashSet<string>();
            void Visit(string id, int level, string? parent)
            {
                if (!seen.Add(id)) return;
                rows.Add((id, level, parent));
                if (!expanded.Contains(id) || !children.TryGetValue(id, out var items)) return;
                foreach (var child in items)
                    Visit(child, level + 1, id);
            }
            Visit(rootId, depth, null);
            return rows;
        }

        /// <summary>주어진 ID에서 루트로 올라가며 조상 ID를 루트부터의 순서로 모은다.
        /// 펼침 상태와 무관하고, 같은 ID가 다시 나오면 거기서 멈춘다.</summary>
        public static List<string> ParentChain(
            string id, IReadOnlyDictionary<string, string> parentOf)
        {
            var chain = new List<string>();
            var seen = new HashSet<string> { id };
            var current = id;
            while (parentOf.TryGetValue(current, out var parent) && seen.Add(parent))
            {
                chain.Insert(0, parent);
                current = parent;
            }
            return chain;
        }
    }
}

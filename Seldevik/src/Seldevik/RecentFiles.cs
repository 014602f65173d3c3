using System;
using System.Collections.Generic;
using System.Linq;

namespace Seldevik
{
    /// <summary>
    /// 최근 사용 파일 목록 클래스.
    /// </summary>
    public class RecentFiles : IEnumerable<string>
    {
        /// <summary>최근 사용 파일 목록.</summary>
        private List<RecentFile> items = new List<RecentFile>();

        /// <summary>최대 개수.</summary>
        private int maxCount;

        #region 생성자 - 2개
        
        /// <summary>기본 생성자. maxCount=5.</summary>
        public RecentFiles() : this(5)
        {
            // 기본값 5개
        }

        /// <summary>
        /// 초기화 생성자.
        /// </summary>
        public RecentFiles(int maxCount)
        {
            // The value is not checked. With 0 or less, Add trims the list back to empty after
            // every new insert.
            this.maxCount = maxCount;
        }
        #endregion // 생성자 - 2개
        #region 속성 - 3개

        /// <summary>항목 개수.</summary>
        public int Count
        {
            // Count is never above maxCount after Add or AddAsc, because both trim straight after
            // inserting.
            get { return this.items.Count; }
        }

        /// <summary>정방향 배열.</summary>
        public List<RecentFile> Items
        {
            get { return this.items; }
        }

        /// <summary>역방향 배열.</summary>
        public List<RecentFile> ReversedItems
        {
            get
            {
                if (this.items == null)
                    return null;

                // This is a new list on each read, so changes to it do not touch the stored order.
                var reversedItems = new List<RecentFile>();
                for (int i = this.items.Count - 1; i >= 0; i--)
                {
                    reversedItems.Add(this.items[i]);
                }
                return reversedItems;
            }
        }
        #endregion // 속성 - 3개
        #region 메서드

        /// <summary>
        /// 목록 수정. UI상에서 1 ~ 최대개수 순서로 보여지도록 역순으로 시작인덱스=0 삽입.
        /// </summary>
        /// <param name="fileName">파일명.</param>
        public void Add(string fileName)
        {
            // The match ignores case, so "A.pat" and "a.pat" are treated as the same file.
            int index = GetPosition(fileName);
            // 기존에 있으면
            if (index != -1)
            {
                // A file already in the list moves to the front and keeps its RecentFile object.
                // No new item is made and nothing is trimmed.
                var existing = this.items[index];
                // 맨 앞으로 이동
                this.items.RemoveAt(index);
                // Index 0 is the most recent file.
                this.items.Insert(0, existing);
                return;
            }

            // 신규 생성
            var item = new RecentFile(fileName);
            // 추가
            this.items.Insert(0, item);

            // 항목수 초과시
            while (this.items.Count > this.maxCount)
            {
                // 최하단 항목 제거
                this.items.RemoveAt(this.items.Count - 1);
            }
        }
        
        /// <summary>
        /// 목록 수정. 생성시 파일 불러오는 용도로 시작인덱스=Count 추가.
        /// </summary>
        /// <param name="fileName">파일명.</param>
        public void AddAsc(string fileName)
        {
            // Items are appended in the order read, so the first saved entry stays at index 0, as
            // Save wrote it.
            RecentFile item = default(RecentFile);

            GetPosition(fileName);

            // 신규 생성
            item = new RecentFile(fileName);
            // 순회 대입
            this.items.Add(item);

            // 항목수 초과시
            while (this.items.Count > this.maxCount)
            {
                // 최상단 항목 제거
                this.items.RemoveAt(0);
            }
        }

        /// <summary>
        /// 초기화.
        /// </summary>
        public void Clear()
        {
            // Only the entries are removed; maxCount keeps its value.
            this.Items.Clear();
        }

        /// <summary>
        /// 파일위치 반환.
        /// </summary>
        /// <param name="fileName">파일이름.</param>
        /// <returns>파일에 해당하는 인덱스.</returns>
        private int GetPosition(string fileName)
        {
            for (int i = 0; i < this.items.Count; i++)
            {
                if (string.Compare(this.items[i].FileName, fileName, true) == 0)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// 문자열로 변환.
        /// </summary>
        public override string ToString()
        {
            return string.Join("¾", this.Items.Select(a => a.ToString()).ToArray());
        }

        /// <summary>
        /// 불러오기.
        /// 프로그램 시작시 읽어온 항목을 순서대로 추가한다.
        /// </summary>
        /// <param name="data">내용.</param>
        /// <returns>최근 사용 파일 객체.</returns>
        public static RecentFiles Load(string data)
        {
            // Loaded lists always use the default limit of 5. Any entries past the first five read
            // are dropped from the front by AddAsc.
            var list = new RecentFiles();

            // 아무것도 없으면
            if (string.IsNullOrEmpty(data))
                return list;

            // Both NUL and newline split entries. Blank and whitespace-only pieces are skipped
            // below.
            string[] items = data.Split('\0', '\n');
            
            for (int i = 0; i < items.Length; i++)
            {
                string item = items[i];
                if (string.IsNullOrWhiteSpace(item))
                    continue;
                else
                    list.AddAsc(item);
            }
            return list;
        }

        /// <summary>
        /// 저장 문자열 반환.
        /// </summary>
        public string Save()
        {
            // One file name per line, oldest last. Load reads this text back in the same order.
            return string.Join("\n", this.items.Select(a => a.FileName).ToArray());
        }

        /// <summary>
        /// 열거자 반환. 항목을 열거하지 않는다.
        /// </summary>
        public IEnumerator<string> GetEnumerator()
        {
            // Enumerating this object yields nothing; read the entries through Items or
            // ReversedItems.
            yield break;
        }
        #endregion // 메서드
        #region 인터페이스 함수
        
        /// <summary>
        /// 열거자 반환.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
        #endregion // 인터페이스 함수
    }
}

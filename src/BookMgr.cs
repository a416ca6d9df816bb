/*
 * Builds lookup tables from the book configuration and answers questions about books and their
 * stages. Init must run before the stage-to-book, grade and education-book queries, because those
 * read only the tables it fills; the per-book queries read BookCfg and StageCfg directly instead.
 * A book's recommendation slot is the 1-based position of the first non-empty entry in its
 * recommandList. That slot drives the season checks and the sort order in BookCfgComparor.
 */
using cfg;
using System;
using System.Collections.Generic;

public class BookMgr : Singleton<BookMgr>
{
    private Dictionary<int, int> stageId2BookId = new Dictionary<int, int>();
    private Dictionary<int, List<cfg.BookCfg>> mDicGrade2Books =new Dictionary<int, List<cfg.BookCfg>>();
    private List<cfg.BookCfg> eduBooks = new List<BookCfg>();

    public void Init()
    {
        // Clearing first lets Init run again after a configuration reload without duplicating
        // grade or education entries.
        stageId2BookId.Clear();
        mDicGrade2Books.Clear();
        eduBooks.Clear();
        foreach (cfg.BookCfg bc in cfg.BookCfg.GetAll().Values)
        {
            foreach (int stageId in bc.stageIds)
            {
                // A stage listed under more than one book maps to whichever book is visited last.
                stageId2BookId[stageId] = bc.id;
            }
            if (bc.type.Equals("教育"))
            {
                
                eduBooks.Add(bc);
            }
            // Only the first non-empty entry counts, because the loop breaks there whether or not
            // it parses: recommandList ["", "3"] files the book under grade 3, while ["", "x",
            // "3"] files it under no grade.
            for (int i = 0; i < bc.recommandList.Count; i++)
            {
                if (!string.IsNullOrEmpty(bc.recommandList[i]))
                {
                    int grade = 0;
                    if (int.TryParse(bc.recommandList[i], out grade))
                    {
                        List<BookCfg> books = null;
                        if (mDicGrade2Books.ContainsKey(grade))
                        {
                            books = mDicGrade2Books[grade];
                        }
                        else
                        {
                            books = new List<BookCfg>();
                            mDicGrade2Books[grade] = books;
                        }
                        books.Add(bc);

                    }
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Returns the 1-based position of the first non-empty recommandList entry, or Count + 1 when
    /// all entries are empty: ["", "3", ""] gives 2 and three empty entries give 4.
    /// </summary>
    int GetBookRecommandIndex(int bookId)
    {
        cfg.BookCfg bc = cfg.BookCfg.Get(bookId);

        for (int i = 0; i < bc.recommandList.Count; i++)
		{
            if (!string.IsNullOrEmpty(bc.recommandList[i]))
            {
                return  i + 1;
            }
        }
        return bc.recommandList.Count + 1;
    }

    public class BookCfgComparor : IComparer<BookCfg>
    {
        public int Compare(BookCfg x, BookCfg y)
        {
            int indexX = BookMgr.Ins.GetBookRecommandIndex(x.id);
            int indexY = BookMgr.Ins.GetBookRecommandIndex(y.id);

            // Equal slots sort by ascending id, a book in the Consts.FIRST_RECOMMAND slot sorts
            // ahead of any other slot, and the rest sort by ascending slot.
            if (indexX == indexY)
            {
                return x.id - y.id;
            }
            else if(indexX == Consts.FIRST_RECOMMAND || indexY == Consts.FIRST_RECOMMAND)
            {
                return indexX == Consts.FIRST_RECOMMAND ? -1 : 1;
            }


            return indexX - indexY;
        }
    }

    public List<BookCfg> GetEduBooks()
    {
        // Returns a copy so callers can sort or edit the list without changing the cached one.
        return new List<BookCfg>(eduBooks);
    }


    public bool IsSpringRecommandBook(int bookId, int grade = 0)
    {

        // Slots 1 to 4 of a book's recommandList map to spring, summer, fall and winter in these
        // four checks.
        return Ins.GetBookRecommandIndex(bookId) == 1;
    }


    public bool IsSummerRecommandBook(int bookId, int grade = 0)
    {

        return Ins.GetBookRecommandIndex(bookId) == 2;
    }



    public bool IsFallRecommandBook(int bookId, int grade = 0)
    {

        return Ins.GetBookRecommandIndex(bookId) == 3;
    }



    public bool IsWinterRecommandBook(int bookId, int grade = 0)
    {

        return Ins.GetBookRecommandIndex(bookId) == 4;
    }


    public bool IsBookAutoSelect(int bookId)
    {
        return false;
    }

    public int GetBookIdByStageId(int stageId)
    {
        // Returns -1 for a stage no book lists, and for every stage before Init has run.
        if (stageId2BookId.ContainsKey(stageId))
            return stageId2BookId[stageId];
        return -1;
    }

    /**
     * 获取book的题数
     */
    public int GetBookQuestionNumber(int bookId)
    {
        int num = 0;
        cfg.BookCfg book = cfg.BookCfg.Get(bookId);
        foreach (int stageId in book.stageIds)
        {
            cfg.StageCfg stage = cfg.StageCfg.Get(stageId);
            num += stage.questionIds.Count;
        }
        return num;
    }

    public List<BookCfg> GetGradeBooks(int grade)
    {
        if (mDicGrade2Books.ContainsKey(grade))
        {
            return new List<BookCfg>(mDicGrade2Books[grade]);
        }
        else
        {
            return new List<BookCfg>();
        }
    }

    public int GetBookSnail(int bookId)
    {
        cfg.BookCfg book = cfg.BookCfg.Get(bookId);
        return book.stageIds.Count;
    }

    /**
     * 	获得某个关卡第几关
     */ 
    public int GetStageIndex(int stageId)
    {
        int bookId = GetBookIdByStageId(stageId);
        cfg.BookCfg book = cfg.BookCfg.Get(bookId);
        return book.stageIds.IndexOf(stageId);
    }
    /**
     * 	获得下一关id
     */ 
    public int GetNextStageId(int stageId)
    {
        int bookId = GetBookIdByStageId(stageId);
        cfg.BookCfg book = cfg.BookCfg.Get(bookId);
        int index = book.stageIds.IndexOf(stageId);
        // Returns -1 when the stage is the book's last one: for stages [11, 12, 13], 12 gives 13
        // and 13 gives -1.
        if (index < book.stageIds.Count - 1)
            return book.stageIds[index + 1];
        return -1;
    }
}

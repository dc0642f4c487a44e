/**
 * 程序集,带有排序功能
 */
public interface Container {
	/**
	 * 容器中元素的个数
	 * @return
	 */
	int size();
	
	/**
	 *  是否为空
	 * @return
	 */
	bool isEmpty();
	
	/**
	 * 是否饱和
	 * @return
	 */
	bool isFull();
	
	/**
	 * 是否包含该对象
	 * @param obj
	 * @return
	 */
	bool contain(object obj);
	
	/**
	 * 添加一个对象
	 * @param obj
	 */
	bool add(object obj);
	
	/**
	 * 获得最后一个对象
	 * @return
	 */
	object get();
	
	/**
	 * 删除最后一个对象
	 * @return
	 */
	object remove();
	
	/**
	 * 清空
	 */
	void clear();
	
}
